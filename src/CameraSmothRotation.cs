using UnityEngine;

/// <summary>
/// Sits on the main camera beside RCCCarCamera; GameMenuController turns it off in both camera views.
/// </summary>
public class CameraSmothRotation : MonoBehaviour
{
}
