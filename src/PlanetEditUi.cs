/*
 * Edit form for the selected planet. OnNavigateTo copies its name and notes into the fields, and
 * OnValidateClick writes them back, saves and returns to the details screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetEditUi : UiScreen
{
    public GameObject PlanetName;
    public GameObject PlanetNameField;
    public GameObject PlanetNotesField;

    // Update is called once per frame
    void Update()
    {
    }

    public override void OnNavigateTo()
    {
        // Reads SelectedPlanet with no null check, so a planet must be selected before this screen
        // is shown.
        this.PlanetNameField.GetComponent<InputField>().text = DataContainer.GetInstance().SelectedPlanet.Name;
        this.PlanetNotesField.GetComponent<InputField>().text = DataContainer.GetInstance().SelectedPlanet.Notes;
        this.PlanetName.GetComponent<Text>().text = DataContainer.GetInstance().SelectedPlanet.Name;
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlanetDetails);
    }

    public void OnValidateClick()
    {
        var name = this.PlanetNameField.GetComponent<InputField>().text;
        // An empty name drops the whole edit, notes included, but still returns to the details
        // screen.
        if (!string.IsNullOrEmpty(name))
        {
            DataContainer.GetInstance().SelectedPlanet.Name = name;
            DataContainer.GetInstance().SelectedPlanet.Notes = this.PlanetNotesField.GetComponent<InputField>().text;
            DataContainer.GetInstance().SaveCampaign(null);
        }
        this.screenManager.NavigateToScreen(this.screenManager.PlanetDetails);
    }
}
