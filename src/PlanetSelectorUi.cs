using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlanetSelectorUi : UiScreen
{
    private const string PLANET_TAG = "Planet";
    private const string PLANET_DETAILS_TAG = "PlanetDetails";
    public GameObject CameraObject;
    public Text PlanetNameLabel;
    public Text PlanetOwnerLabel;

    private GameObject[] listPlanets;
    private int currentPlanetIndex;

    public new void Start()
    {
        base.Start();

        // If no campaign is selected, then we load the latest campaign.
        if (DataContainer.GetInstance().SelectedCampaign == null)
        {
            // Covers opening the Galaxy scene directly, without going through the menus.
            string campaignId = DataContainer.GetInstance().CampaignsSave.LastCampaignId;
            DataContainer.GetInstance().SetSelectedCampaign(DataContainer.GetInstance().LoadCampaign(campaignId, true));
        }

        // Planets must exist before the camera can target one by index.
        this.CreatePlanets();
        this.ChangeCameraTarget();
    }

    // Update is called once per frame
    void Update()
    {
        // Debug shortcut that adds a planet while the game runs.
        if (Input.GetKeyDown(KeyCode.P))
        {
            this.AddNewPlanet();
        }
    }

    #region Button
    /// <summary>
    /// It takes a newly created planet and add it to the container.
    /// </summary>
    public void AddNewPlanet()
    {
        var planet = DataContainer.GetInstance().AddPlanet();

        this.CreatePlanetGameObject(planet);
    }
    #endregion

    /// <summary>
    /// Create a planets from the list located into DataContainer.
    /// </summary>
    void CreatePlanets()
    {
        foreach (var planet in DataContainer.GetInstance().ListPlanets)
        {
            this.CreatePlanetGameObject(planet);
        }
    }

    /// <summary>
    /// Create a single game object with the planet prefab
    /// </summary>
    /// <param name="planet">The planet </param>
    public void CreatePlanetGameObject(Planet planet)
    {
        var positionX = 50f;
        float x;
        float y;
        float z;

        // A zero x marks a planet that has never been placed, so it gets a random spot in a 100 by
        // 100 square and a height of -5 to 4, since the int Range excludes its max.
        if (planet.x == 0)
        {
            x = UnityEngine.Random.Range(-positionX, positionX);
            y = UnityEngine.Random.Range(-5, 5);
            z = UnityEngine.Random.Range(-positionX, positionX);
        }
        else
        {
            x = planet.x;
            y = planet.y;
            z = planet.z;
        }

        // PrefabName must match a prefab under Resources/Prefabs, or Load returns null and
        // Instantiate fails.
        var planetPrefab = Instantiate((GameObject) Resources.Load("Prefabs/" + planet.PrefabName));
        planetPrefab.GetComponent<PlanetBehavior>().Planet = planet;
        planetPrefab.transform.position = new Vector3(x, y, z);
        // Collects every tagged object again after each creation, so the array order comes from
        // the scene rather than from DataContainer.ListPlanets.
        this.listPlanets = GameObject.FindGameObjectsWithTag(PLANET_TAG);
    }

    public void SelectPreviousPlanet()
    {
        this.currentPlanetIndex--;

        if (this.currentPlanetIndex < 0)
        {
            // Wraps from the first planet to the last.
            this.currentPlanetIndex = this.listPlanets.Length - 1;
        }
        this.ChangeCameraTarget();
    }

    public void SelectNextPlanet()
    {
        this.currentPlanetIndex++;

        if (this.listPlanets.Length <= this.currentPlanetIndex)
        {
            // Wraps from the last planet back to the first.
            this.currentPlanetIndex = 0;
        }
        this.ChangeCameraTarget();
    }

    public void SelectPlanet(Planet planet)
    {
        // The index is taken from listPlanets, whose scene order may differ from ListPlanets.
        this.currentPlanetIndex = Array.FindIndex(this.listPlanets, p => p.GetComponent<PlanetBehavior>().Planet == planet);
        // FindIndex returns -1 for an unknown planet; that falls back to the first planet.
        this.currentPlanetIndex = Math.Max(0, this.currentPlanetIndex);
        this.ChangeCameraTarget();
    }

    public void OpenPlanetDetails()
    {
        var behavior = this.listPlanets[this.currentPlanetIndex].GetComponent<PlanetBehavior>();
        DataContainer.GetInstance().SelectedPlanet = behavior.Planet;

        this.screenManager.NavigateToScreen(this.screenManager.PlanetDetails);
        // Shifts the camera 2.5 units right while details are open; ClosePlanetDetails moves it
        // back by the same amount.
        Camera.main.transform.Translate(2.5f, 0, 0);
    }

    public void OpenGalaxyMenuClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PauseMenu);
    }

    public void ClosePlanetDetails()
    {
        this.screenManager.NavigateToScreen(this.screenManager.BottomBar);
        // Clears the selection so other screens do not keep editing this planet.
        DataContainer.GetInstance().SelectedPlanet = null;
        this.UpdateCurrentPlanetUi(listPlanets[this.currentPlanetIndex]);
        Camera.main.transform.Translate(-2.5f, 0, 0);
    }

    /// <summary>
    /// Moves the camera in front of the current planet, looking at it along its forward axis, and shows
    /// that planet on the bottom bar.
    /// </summary>
    void ChangeCameraTarget()
    {
        var newTarget = this.listPlanets[this.currentPlanetIndex];
        this.CameraObject.transform.position = newTarget.transform.position + new Vector3(0, 0, -10);
        this.UpdateCurrentPlanetUi(newTarget);
    }

    void UpdateCurrentPlanetUi(GameObject newTarget)
    {
        var planet = newTarget.GetComponent<PlanetBehavior>().Planet;
        this.PlanetNameLabel.text = planet.Name;

        // Unowned planets have a null PlayerId; a null owner shows the claim prompt.
        var owner = DataContainer.GetInstance().GetPlayerById(planet.PlayerId);
        if (owner != null)
        {
            this.PlanetOwnerLabel.text = string.Format("Conquered by {0}", owner.Name);
        }
        else
        {
            this.PlanetOwnerLabel.text = "Tap to claim";
        }
    }

    public override void OnNavigateTo()
    {
    }
}
