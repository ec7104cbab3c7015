/// <summary>
/// What MissionManager.DropCar measures a car by.
/// </summary>
public enum TypeBounding
{
    None,
    Renderer,
    Collider,
    Both
}
