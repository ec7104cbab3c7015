/// <summary>
/// A car of the menu's garage and of the race. rb comes from Mono3DBehaviour.
/// </summary>
public class CarManager : Mono3DBehaviour
{
    public CarType myType;
    public RCCCarControllerV2 RCC;
    public RCCCarCameraConfig RCCCameara;
}
