/*
 * Holds an Image array and two sprites set in the Inspector; its OnEnable handler does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseSteering : MonoBehaviour
{
    public Image[] steeringsSelectedImages;
    public Sprite selectImage;
    public Sprite notSelectImage;

    private void OnEnable()
    {
    }
}
