/*
 * Keeps one UI page active at a time among the GameObjects assigned to its fields, and loads whole
 * scenes to open a campaign or go back to the main menu. Start picks the first page: BottomBar if
 * it is assigned, otherwise MainMenu. NavigateToScreen hides the current page, shows the new one
 * and calls its UiScreen.OnNavigateTo hook.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour {

    private const string UI_PAGE_TAG = "UiPage";
    public GameObject PlanetDetails;
    public GameObject BottomBar;
    public GameObject PlayerSelector;
    public GameObject PlayerCreator;
    public GameObject PlanetEdit;
    public GameObject PauseMenu;
    public GameObject PlanetsList;
    public GameObject MainMenu;
    public GameObject NewCampaign;
    public GameObject LoadSaves;
    public GameObject About;


    private GameObject currentScreen;

    void Start() {
        if (BottomBar != null) {
            currentScreen = BottomBar;
        }
        else {
            currentScreen = MainMenu;
        }
    }
    // Update is called once per frame
    void Update() {

    }

    public void OpenCampaign(Campaign campaign) {
        // The campaign goes into the shared DataContainer before the single-mode load replaces the
        // current scene.
        DataContainer.GetInstance().SetSelectedCampaign(campaign);
        SceneManager.LoadScene("Loading", LoadSceneMode.Single);
        
    }

    public void OpenMainMenu() {
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
    }

    public void NavigateToScreen(GameObject screen) {
        // An object without the UiPage tag is ignored and the current page stays shown.
        if (screen.tag != UI_PAGE_TAG) {
            return;
        }
        // Start must already have set currentScreen; before that it is null here.
        currentScreen.SetActive(false);
        currentScreen = screen;
        currentScreen.SetActive(true);
        UiScreen uiScreen = currentScreen.GetComponent<UiScreen>();
        if (uiScreen != null) {
            uiScreen.OnNavigateTo();
        }
    }
}
