/// <summary>
/// One member for each car of the price list in PlayerController.InitDefaultData, in its order.
/// </summary>
public enum CarType
{
    Car1,
    Car2,
    Car3,
    Car4,
    Car5,
    Car6,
    Car7,
    Car8,
    Car9,
    Car10,
    Car11
}
