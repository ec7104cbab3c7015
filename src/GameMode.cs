/// <summary>
/// Scenes builds one mode button per member, named like CareerButton.
/// </summary>
public enum GameMode
{
    Career,
    SingleRide,
    Racing
}
