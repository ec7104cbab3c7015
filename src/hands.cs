using UnityEngine;

/// <summary>
/// The rider's hands in the cockpit view, given the player's car when that view is shown.
/// </summary>
public class hands : MonoBehaviour
{
    public RCCCarControllerV2 rccCarControl;
}
