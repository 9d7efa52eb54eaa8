/// <summary>
/// Static screen; its only action returns to the main menu.
/// </summary>
public class AboutUi : UiScreen
{
    public override void OnNavigateTo()
    {
    }

    public void OnBackClick()
    {
        this.screenManager.NavigateToScreen(this.screenManager.MainMenu);
    }
}
