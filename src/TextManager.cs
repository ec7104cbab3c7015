/*
 * Shows a message on a UI Text under textObject and activates the object first. A null or empty
 * message is ignored and leaves the display unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextManager : MonoBehaviour
{

    [SerializeField]
    GameObject textObject;

    Text textMessage;
    // Use this for initialization
    void Start()
    {
        textMessage = textObject.GetComponentInChildren<Text>();
    }

    public void ShowText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        textObject.SetActive(true);
        textObject.GetComponentInChildren<Text>().text = text;
    }
}
