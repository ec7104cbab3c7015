/*
 * Switches the main menu between the start screen and the level list by activating one group of
 * objects and deactivating the rest. The top menu is closed in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateSwitcher : MonoBehaviour
{

    public GameObject SocialButtonsGO;
    public GameObject StartMenuGO;
    public GameObject LevelsMenuGO;
    public GameObject GarageMenuGO;
    public GameObject UpgradesMenuGO;
    public GameObject ScreenChooseSteeringGO;

    public TopMenu topMenu;

    public void ShowStartMenu()
    {
        // Social buttons appear only with the start menu.
        SocialButtonsGO.SetActive(true);
        StartMenuGO.SetActive(true);
        LevelsMenuGO.SetActive(false);
        GarageMenuGO.SetActive(false);
        UpgradesMenuGO.SetActive(false);
        ScreenChooseSteeringGO.SetActive(false);
        topMenu.Close();
    }

    public void ShowLevelsMenu()
    {
        SocialButtonsGO.SetActive(false);
        StartMenuGO.SetActive(false);
        LevelsMenuGO.SetActive(true);
        GarageMenuGO.SetActive(false);
        UpgradesMenuGO.SetActive(false);
        ScreenChooseSteeringGO.SetActive(false);
        topMenu.Close();
    }

}
