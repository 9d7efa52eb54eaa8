/*
 * Shows the selected campaign's planets as clickable items, rebuilt from scratch each time the
 * screen is shown. Each item shows the planet's name and owner. A click returns to the bottom bar
 * and asks the PlanetSelector's PlanetSelectorUi to center the camera on that planet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlanetsListUi : UiScreen
{
    public GameObject Content;
    public GameObject ScrollContainer;
    public GameObject PlanetSelector;

    private List<GameObject> listPlanetsItem = new List<GameObject>();

    public override void OnNavigateTo()
    {
        // Previous items are destroyed first so repeat visits don't stack duplicates.
        for (int i = 0; i < this.listPlanetsItem.Count; i++)
        {
            Destroy(this.listPlanetsItem[i]);
        }
        this.listPlanetsItem.Clear();

        var layout = this.ScrollContainer.GetComponent<LayoutGroup>();
        foreach (var planet in DataContainer.GetInstance().SelectedCampaign.ListPlanets)
        {
            var prefab = Instantiate((GameObject) Resources.Load("Prefabs/PlanetItem"));
            var title = prefab.transform.Find("Title/Name");
            title.GetComponent<Text>().text = planet.Name;

            Transform description = prefab.transform.Find("Description");
            description.GetComponent<Text>().text = this.GetPlanetDescription(planet);

            prefab.transform.SetParent(layout.transform);
            prefab.transform.localScale = new Vector3(1, 1, 1);

            Button button = prefab.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                this.OnPlanetClick(planet);
            });

            this.listPlanetsItem.Add(prefab);
        }

        this.ScrollContainer.transform.SetAsFirstSibling();

        // Count / 2 is integer division, so 5 planets give (2 + 1) * 160 = 480 units of height.
        var setSize = (float)(System.Math.Ceiling(DataContainer.GetInstance().SelectedCampaign.ListPlanets.Count / 2 + 1d) * 160d);
        this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(this.Content.GetComponent<RectTransform>().sizeDelta.x, setSize);
    }

    private string GetPlanetDescription(Planet planet)
    {
        // A planet with no owner id gets a fixed text and skips the player lookup.
        if (string.IsNullOrEmpty(planet.PlayerId))
        {
            return "No one controls this planet";
        }

        var owner = DataContainer.GetInstance().GetPlayerById(planet.PlayerId);
        return "Conquered by <color=\"#CE6730FF\">" + owner.Name + "</color>";
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PauseMenu);
    }

    private void OnPlanetClick(Planet planet)
    {
        // The bottom bar is shown first; then SelectPlanet moves the camera and refreshes that
        // bar's planet labels.
        this.screenManager.NavigateToScreen(screenManager.BottomBar);
        this.PlanetSelector.GetComponent<PlanetSelectorUi>().SelectPlanet(planet);
    }
}
