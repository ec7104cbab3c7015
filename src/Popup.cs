using UnityEngine;

/// <summary>
/// A menu screen that is shown and closed with its object.
/// </summary>
public class Popup : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
