// The game's three scenes, built in code as the engine would load them: just the objects and fields the scripts read.
using System;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method builds one scene for Engine.Frame, which calls it after clearing the old scene's
/// roots; it creates the objects and sets the fields the UI scripts read, and wires each button to
/// its handler.
/// </summary>
public static class Scenes
{
    /// <summary>A step for the menu camera, given by each button that leaves the main menu page.</summary>
    private const float MenuCameraStep = 10;

    public static void MainMenu()
    {
        // The director's Pivot is a separate root object, not a child of the camera.
        var director = MainCamera().AddComponent<CameraDirector>();
        director.Pivot = new GameObject("Pivot");
        var canvas = new GameObject("Canvas");
        var screenManager = canvas.AddComponent<ScreenManager>();

        // Only the MainMenu page starts active, so only its buttons can be clicked, and only its
        // scripts run, until another page is shown.
        var menu = Page<MainMenuUi>(canvas, "MainMenu", true);
        // ResumeLabel and the button are siblings in this group, so the label text "Resume" is not
        // within the button and "click Resume" finds nothing; the button is clicked by its name.
        var resume = Child(menu, "ResumeGroup");
        Label(resume.transform, "ResumeLabel").text = "Resume";
        menu.ResumeButton = Button(resume.transform, "ResumeButton", menu.OnContinueClick).gameObject;
        // This Text sits on the button's own object; Show prints it as "text ResumeButton", which
        // is where the tests read the last campaign's name.
        menu.ResumeButton.AddComponent<Text>();
        // The three buttons that leave the main menu page set the camera destination with the same
        // step before the page's handler runs; each Back button below sends the camera home before
        // its page's handler.
        Button(menu, "NewCampaign", () => { director.SetDestination(MenuCameraStep); menu.OnNewCampaignClick(); });
        Button(menu, "LoadSaves", () => { director.SetDestination(MenuCameraStep); menu.OnLoadSavesClick(); });
        Button(menu, "About", () => { director.SetDestination(MenuCameraStep); menu.OnAboutClick(); });

        var newCampaign = Page<NewCampaignUi>(canvas, "NewCampaign");
        // Fields are stored as their GameObjects, not as InputField components.
        newCampaign.CampaignNameField = Field(newCampaign, "CampaignNameField");
        newCampaign.PlanetsCountField = Field(newCampaign, "PlanetsCountField");
        Button(newCampaign, "Validate", newCampaign.OnValidateClick);
        Button(newCampaign, "Back", () => { director.GoBackToOriginalPosition(); newCampaign.OnBackClick(); });

        var loadSaves = Page<LoadSavesUi>(canvas, "LoadSaves");
        // Content is filled through the out argument, straight into the page's field;
        // ScrollContainer sits inside it.
        loadSaves.ScrollContainer = List(loadSaves, "ScrollContainer", out loadSaves.Content);
        Button(loadSaves, "Back", () => { director.GoBackToOriginalPosition(); loadSaves.OnBackClick(); });

        var about = Page<AboutUi>(canvas, "About");
        Button(about, "Back", () => { director.GoBackToOriginalPosition(); about.OnBackClick(); });

        screenManager.MainMenu = menu.gameObject;
        screenManager.NewCampaign = newCampaign.gameObject;
        screenManager.LoadSaves = loadSaves.gameObject;
        screenManager.About = about.gameObject;
    }

    /// <summary>
    /// This scene has no camera and no ScreenManager: the loading script's UiScreen is the canvas
    /// itself, and its text sits directly under it.
    /// </summary>
    public static void Loading()
    {
        var canvas = new GameObject("Canvas");
        var loading = canvas.AddComponent<LoadingScreenUi>();
        loading.UiScreen = canvas;
        loading.LoadingText = Label(canvas.transform, "LoadingText").gameObject;
    }

    public static void Galaxy()
    {
        var camera = MainCamera();
        var canvas = new GameObject("Canvas");
        var screenManager = canvas.AddComponent<ScreenManager>();

        // The bottom bar is the only page of this scene that starts active; it is also given the
        // camera object.
        var bottomBar = Page<PlanetSelectorUi>(canvas, "BottomBar", true);
        bottomBar.CameraObject = camera;
        bottomBar.PlanetNameLabel = Label(bottomBar, "PlanetNameLabel");
        bottomBar.PlanetOwnerLabel = Label(bottomBar, "PlanetOwnerLabel");
        Button(bottomBar, "Previous", bottomBar.SelectPreviousPlanet);
        Button(bottomBar, "Next", bottomBar.SelectNextPlanet);
        Button(bottomBar, "Details", bottomBar.OpenPlanetDetails);
        Button(bottomBar, "Menu", bottomBar.OpenGalaxyMenuClick);
        Button(bottomBar, "AddPlanet", bottomBar.AddNewPlanet);

        var details = Page<PlanetDetailsUi>(canvas, "PlanetDetails");
        details.PlanetName = Label(details, "PlanetName");
        details.PlanetOwnerName = Label(details, "PlanetOwnerName");
        details.PlanetOwnerArmy = Label(details, "PlanetOwnerArmy");
        details.PlanetOwnerNotes = Label(details, "PlanetOwnerNotes");
        Button(details, "Claim", details.NavigateToPlayersPicker);
        Button(details, "Edit", details.OnEditClick);
        // Close on the details page is handled by the bottom bar's script, not by the details
        // script.
        Button(details, "Close", bottomBar.ClosePlanetDetails);

        var playerSelector = Page<PlayerSelectorUi>(canvas, "PlayerSelector");
        playerSelector.PlayersList = List(playerSelector, "PlayersList", out playerSelector.Content);
        Button(playerSelector, "Back", playerSelector.BackToPlanetDetails);

        var playerCreator = Page<PlayerCreatorUi>(canvas, "PlayerCreator");
        playerCreator.PlayerNameField = Field(playerCreator, "PlayerNameField");
        playerCreator.PlayerArmyNameField = Field(playerCreator, "PlayerArmyNameField");
        Button(playerCreator, "Validate", playerCreator.OnValidateClick);
        Button(playerCreator, "Back", playerCreator.OnBackClick);

        var planetEdit = Page<PlanetEditUi>(canvas, "PlanetEdit");
        // Unlike details.PlanetName, which holds the Text, the edit page keeps the label's
        // GameObject.
        planetEdit.PlanetName = Label(planetEdit, "PlanetName").gameObject;
        planetEdit.PlanetNameField = Field(planetEdit, "PlanetNameField");
        planetEdit.PlanetNotesField = Field(planetEdit, "PlanetNotesField");
        Button(planetEdit, "Validate", planetEdit.OnValidateClick);
        Button(planetEdit, "Back", planetEdit.OnBackClick);

        var pauseMenu = Page<PauseMenuUi>(canvas, "PauseMenu");
        Button(pauseMenu, "Back", pauseMenu.OnBackClick);
        Button(pauseMenu, "MainMenu", pauseMenu.OnMainMenuClick);
        Button(pauseMenu, "Planets", pauseMenu.OnPlanetsClick);

        var planetsList = Page<PlanetsListUi>(canvas, "PlanetsList");
        planetsList.ScrollContainer = List(planetsList, "ScrollContainer", out planetsList.Content);
        planetsList.PlanetSelector = bottomBar.gameObject;
        Button(planetsList, "Back", planetsList.OnBackClick);

        screenManager.BottomBar = bottomBar.gameObject;
        screenManager.PlanetDetails = details.gameObject;
        screenManager.PlayerSelector = playerSelector.gameObject;
        screenManager.PlayerCreator = playerCreator.gameObject;
        screenManager.PlanetEdit = planetEdit.gameObject;
        screenManager.PauseMenu = pauseMenu.gameObject;
        screenManager.PlanetsList = planetsList.gameObject;
    }

    private static GameObject MainCamera()
    {
        // Camera.main and the tests' camera checks look the camera up by this tag.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>A page of the canvas's ScreenManager; only the first page of a scene starts active.</summary>
    private static T Page<T>(GameObject canvas, string name, bool active = false) where T : UiScreen
    {
        var page = Child(canvas.transform, name);
        // Every page gets the tag UiPage.
        page.tag = "UiPage";
        // The page is made inactive before its script is added: an inactive page is skipped by
        // FindObjectsOfType, so its Start and Update run only once the page becomes active.
        page.SetActive(active);
        var screen = page.AddComponent<T>();
        // Every page script holds the canvas as Ui.
        screen.Ui = canvas;
        return screen;
    }

    private static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        // SetParent takes the new object out of the scene roots, so only objects made without a
        // parent stay roots, such as Canvas, the camera and Pivot.
        child.transform.SetParent(parent.transform);
        return child;
    }

    private static Text Label(Component parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    private static GameObject Field(Component parent, string name)
    {
        var field = Child(parent, name);
        field.AddComponent<InputField>();
        return field;
    }

    private static Button Button(Component parent, string name, Action onClick)
    {
        // Names repeat across pages, such as Back and Validate; because clicks only reach active
        // objects, the button on the visible page is the one found.
        var button = Child(parent, name).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>The list that the rows are put in, inside a sized Content.</summary>
    private static GameObject List(Component page, string listName, out GameObject content)
    {
        // Content gets a RectTransform for its size; rows go into the list object inside it, which
        // carries the LayoutGroup.
        content = Child(page, "Content");
        content.AddComponent<RectTransform>();
        var list = Child(content.transform, listName);
        list.AddComponent<LayoutGroup>();
        return list;
    }
}
