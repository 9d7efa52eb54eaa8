/*
 * Player picker that, each time it is shown, rebuilds one button per player in DataContainer plus
 * a final button for creating a player. Picking a player hands it to
 * DataContainer.ChangePlanetOwner and returns to the planet details screen. The create button
 * opens the player creator screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectorUi : UiScreen
{
    public GameObject Content;
    public GameObject PlayersList;

    private List<GameObject> listPlayerButtons = new List<GameObject>();

    /// <summary>
    /// Hides the base Start and only forwards to it.
    /// </summary>
    public new void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BackToPlanetDetails()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlanetDetails);
    }

    public override void OnNavigateTo()
    {
        // Destroy previous buttons
        for (int i = 0; i < this.listPlayerButtons.Count; i++)
        {
            Destroy(this.listPlayerButtons[i]);
        }
        this.listPlayerButtons.Clear();

        var layout = this.PlayersList.GetComponent<LayoutGroup>();

        foreach (var player in DataContainer.GetInstance().ListPlayers)
        {
            var prefab = Instantiate((GameObject) Resources.Load("Prefabs/PlayerItemUi"));
            var title = prefab.transform.Find("Panel/Title/PlayerName");
            title.GetComponent<Text>().text = player.Name;

            Transform armyName = prefab.transform.Find("Panel/PlayerArmyName");
            armyName.GetComponent<Text>().text = player.ArmyName;

            prefab.transform.SetParent(layout.transform);
            prefab.transform.localScale = new Vector3(1, 1, 1);

            Button button = prefab.GetComponent<Button>();
            // Each button captures its own player from the foreach variable.
            button.onClick.AddListener(() =>
            {
                this.OnPlayerClick(player);
            });

            this.listPlayerButtons.Add(prefab);
        }

        // Button Add new player
        var createButton = Instantiate((GameObject) Resources.Load("Prefabs/AddPlayerButton"));
        createButton.transform.SetParent(layout.transform);
        createButton.transform.localScale = new Vector3(1, 1, 1);

        Button addButton = createButton.GetComponent<Button>();
        addButton.onClick.AddListener(() =>
        {
            this.OnCreatePlayerClick();
        });
        // The create button is tracked with the player buttons so the next visit destroys it too.
        this.listPlayerButtons.Add(createButton);

        this.PlayersList.transform.SetAsFirstSibling();

        // There is one 190-unit row per player plus one for the create button, e.g. 2 players give
        // 570.
        float newSize = (DataContainer.GetInstance().ListPlayers.Count + 1) * 190;
        this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.Content.GetComponent<RectTransform>().sizeDelta.x, newSize);
    }

    private void OnPlayerClick(Player player)
    {
        DataContainer.GetInstance().ChangePlanetOwner(player);
        this.screenManager.NavigateToScreen(this.screenManager.PlanetDetails);
    }

    public void OnCreatePlayerClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlayerCreator);
    }
}
