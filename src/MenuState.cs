/// <summary>
/// States for TopMenu.SetState; choosing a game mode sends Levels.
/// </summary>
public enum MenuState
{
    Levels,
    Shop,
    Upgrade
}
