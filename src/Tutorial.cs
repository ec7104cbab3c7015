/*
 * The close handler hides the tutorial panel and sets the time scale back to 1, restoring normal
 * game time.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public GameObject TutorialPanel;

    private PlayerData Data;

    void Awake()
    {
    }


    void Start ()
    {
    }

	
	
	public void OnCloseButtonClick()
    {
            TutorialPanel.SetActive(false);
            Time.timeScale = 1f;
    }
}
