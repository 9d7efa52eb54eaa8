/// <summary>
/// Pause menu screen: back returns to the bottom bar, one button opens the main menu and another
/// shows the planets list.
/// </summary>
public class PauseMenuUi : UiScreen
{
    public override void OnNavigateTo()
    {
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.BottomBar);
    }

    public void OnMainMenuClick()
    {
        this.screenManager.OpenMainMenu();
    }

    public void OnPlanetsClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.PlanetsList);
    }
}
