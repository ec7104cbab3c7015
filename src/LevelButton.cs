using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Sprite opened,closed;
    public Button btn;
    public Image img;
    public Text txt;
    public bool Open
    {
        set
        {
            btn.interactable = value;
            img.sprite = value ? opened : closed;
            txt.enabled = value;
        }
    }

    /// <summary>
    /// Level is zero-based; the label, the name and the level that a click plays are Level + 1.
    /// </summary>
    public void Set(int Level)
    {

        name = "LevelButton " + (Level + 1);
        txt.text = (Level+1).ToString();

        
        // The listener is added on every call, so repeated Set calls stack listeners.
        GetComponent<Button>().onClick.AddListener(()=>GetComponentInParent<LevelsPopup>().LoadLevel(Level + 1));
    }
}
