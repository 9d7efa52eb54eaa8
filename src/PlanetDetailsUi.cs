/*
 * Fills the planet details screen from DataContainer's selected planet whenever it is shown. The
 * owner labels show the owning player's name and army plus the planet's notes. When the planet has
 * no owner id, or the id matches no player, a prompt to claim it is shown instead. Buttons lead to
 * the player picker and the edit screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetDetailsUi : UiScreen
{
    public Text PlanetName;
    public Text PlanetOwnerName;
    public Text PlanetOwnerArmy;
    public Text PlanetOwnerNotes;

    private Planet selectedPlanet;

    // Update is called once per frame
    void Update()
    {
    }

    public void NavigateToPlayersPicker()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlayerSelector);
    }

    public void OnEditClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlanetEdit);
    }

    public override void OnNavigateTo()
    {
        // With no selected planet, the labels keep what they showed last time.
        if (DataContainer.GetInstance().SelectedPlanet != null)
        {
            this.selectedPlanet = DataContainer.GetInstance().SelectedPlanet;
            this.PlanetName.text = this.selectedPlanet.Name;


            if (!string.IsNullOrEmpty(this.selectedPlanet.PlayerId))
            {
                var owner = DataContainer.GetInstance().GetPlayerById(this.selectedPlanet.PlayerId);
                if (owner != null)
                {
                    this.PlanetOwnerName.text = string.Format("Conquered by {0}", owner.Name);
                    this.PlanetOwnerArmy.text = owner.ArmyName;
                    // Notes are only shown for an owned planet; DisplayNoOwnerUi clears them.
                    this.PlanetOwnerNotes.text = this.selectedPlanet.Notes;
                }
                else
                {
                    this.DisplayNoOwnerUi();
                }
            }
            else
            {
                this.DisplayNoOwnerUi();
            }
        }
    }

    void DisplayNoOwnerUi()
    {
        PlanetOwnerName.text = "Nobody controls this world yet";
        PlanetOwnerArmy.text = "Tap to claim it!";
        PlanetOwnerNotes.text = string.Empty;
    }
}
