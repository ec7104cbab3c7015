/*
 * Runs the in-race HUD and menus: pausing through Time.timeScale, the win and lose panels, a 3-2-1
 * start countdown, place and lap labels, restart and navigation buttons that load scenes, and a
 * camera toggle between a chase view and a cockpit view. Awake caches scene references and wires
 * the restart button for free play, and mission code can later rewire it with
 * SetRestartButtonInMission. Pausing is shared state: SetPause writes both isPause and the global
 * time scale, and Update keeps the game frozen while a result panel is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMenuController : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate so TimerAtStart can invoke it when nothing has subscribed.
    /// </summary>
    public System.Action OnStartTimerEnd = () => { };
    public GameObject PauseMenu;
    public GameObject WinMenu;
    public GameObject LoseMenu;
    private bool isPause = false;
    private PlayerData Data;
    private Transform camera_t;
    /// <summary>
    /// Camera mode index that ChangeCamera advances: 0 is the chase camera and 1 the cockpit view.
    /// </summary>
    private int cameraPositionId;

    public GameObject ResetPlayerButtonGO; 
    public Text StartTimerText;
    private GameObject StartTimerTextGO;
    public Timer InGameTimer;
    public Text GoldTextAtWinMenu;
    public Button RestartButton;

    public GameObject InGamePointMessageGO;
    private Transform InGamePointMessageTransform;
    public GameObject NextMission;


    public Text PlaceText;
    public Text LapText;
    public Timer SingleRideTimer;
    public Image DirtImage;

    void Awake()
    {
        // Each reference used here must be assigned in the scene before Awake runs.
        StartTimerTextGO = StartTimerText.gameObject;
        camera_t = Camera.main.transform;
        // By default Restart reloads the Game scene, until mission code switches it.
        SetRestartButtonInMission(false);
        InGamePointMessageTransform = InGamePointMessageGO.transform;
        InGamePointMessageStartY = InGamePointMessageTransform.position.y;
    }

    void Start()
    {
        Data = PlayerData.Instance;
        // The place label is shown only in career mode.
        PlaceText.gameObject.SetActive(PlayerData.Instance.CurrentGameMode == GameMode.Career);
    }

    public void OnPauseButtonClick()
    {
        // The pause flag flips first, so the menu's visibility follows the new state.
        SetPause(!isPause);
        PauseMenu.SetActive(isPause);
    }

    public void OnCameraButtonClick()
    {
        ChangeCamera();
    }


    bool isInMapPauseMenuActive;
    /// <summary>
    /// Looks up camera and car components on first use and caches them, then cycles the mode. From
    /// 0 a click gives 1 (cockpit), and from 1 it gives 2, which wraps back to 0 (chase). Chase
    /// mode parents the camera to its original parent again and restores fixed follow settings.
    /// Cockpit mode disables the follow script and parents the camera to the car.
    /// </summary>
    void ChangeCamera()
    {
        #region Camera Setter
        if (cameraSettings == null)
        {
            cameraSettings = Camera.main.GetComponent<RCCCarCamera>();
        }

        if (startCameraParent == null)
        {
            startCameraParent = Camera.main.transform.parent;
        }

        if (motoHero == null)
        {
            for (int i = 0; i < GameController.Instance.player.currentPlayerCarTransform.childCount; i++)
            {
                if (GameController.Instance.player.currentPlayerCarTransform.GetChild(i).name.Contains("Moto Hero"))
                {
                    motoHero = GameController.Instance.player.currentPlayerCarTransform.GetChild(i).gameObject;
                }
            }
        }

        if (camRotation == null)
        {
            camRotation = Camera.main.GetComponent<CameraSmothRotation>();
        }

        if (camOrbit == null)
        {
            camOrbit = Camera.main.gameObject.GetComponent<RCCCameraOrbit>();
        }

        if (carControl == null)
        {
            // carControl is read from cameraSettings.playerCar, so this lookup must stay after the
            // cameraSettings lookup above.
            carControl = cameraSettings.playerCar.GetComponent<RCCCarControllerV2>();
        }
        #endregion

        cameraPositionId += 1;
        if (cameraPositionId > 1)
        {
            cameraPositionId = 0;
        }

        switch (cameraPositionId)
        {
            case 0:
                cabinaGO.SetActive(false);
                // Re-enables every child of the car's fourth child except the last, which is the
                // same set that cockpit mode hides.
                for (int i = 0; i < cameraSettings.playerCar.GetChild(3).childCount - 1; i++)
                {
                    cameraSettings.playerCar.GetChild(3).GetChild(i).gameObject.SetActive(true);
                }

                Camera.main.transform.SetParent(startCameraParent);
                camOrbit.enabled = false;
                camRotation.enabled = false;
                Camera.main.transform.SetParent(startCameraParent);

                cameraSettings.enabled = true;
                cameraSettings.distance = 5.4f;
                cameraSettings.height = 3f;
                cameraSettings.heightOffset = 2f;
                cameraSettings.heightDamping = 4f;
                cameraSettings.minimumFOV = 60f;
                cameraSettings.maximumFOV = 60f;
                break;
            case 1:
                cabinaGO.SetActive(true);
                // The hands component is given the car controller each time the cockpit view is
                // entered.
                this.hands.rccCarControl = carControl;
                for (int i = 0; i < cameraSettings.playerCar.GetChild(3).childCount - 1; i++)
                {
                    cameraSettings.playerCar.GetChild(3).GetChild(i).gameObject.SetActive(false);
                }

                cameraSettings.enabled = false;

                Camera.main.transform.SetParent(cameraSettings.playerCar);
                // Vector3.up in local space puts the camera one unit above the car's pivot, facing
                // along the car's forward axis.
                Camera.main.transform.localPosition = Vector3.up;
                Camera.main.transform.localRotation = Quaternion.identity; break;
            case 2:
                camOrbit.target = cameraSettings.playerCar;
                camOrbit.enabled = true;
                break;
        }
    }
    [SerializeField]
    GameObject cabinaGO;
    RCCCarCamera cameraSettings;
    Transform startCameraParent;
    GameObject motoHero;
    CameraSmothRotation camRotation;
    RCCCameraOrbit camOrbit;
    [SerializeField]
    hands hands;
    public void ShowLoseMenu()
    {
        // Time is frozen before the panel appears, so the race stops behind the menu.
        SetPause(true);
        LoseMenu.SetActive(true);
    }

    [ContextMenu("Show Win")]
    public void ShowWinMenu()
    {
        SetPause(true);
        WinMenu.SetActive(true);
    }

    void Update()
    {
        // Re-applies the pause every frame while a result panel is open, so any change to the time
        // scale made elsewhere is overwritten on the next frame.
        if (WinMenu.activeSelf || LoseMenu.activeSelf)
        {
            SetPause(true);
        }
    }

    void SetPause(bool isSet)
    {
        isPause = isSet;
        // A scale of 0 stops physics and scaled-time waits, including the countdown's
        // WaitForSeconds.
        Time.timeScale = (isSet ? 0 : 1);
    }

    public void SetResetButtonInMission()
    {
        // Clearing first keeps repeated calls from stacking several rescue handlers on a single
        // click.
        ResetPlayerButtonGO.GetComponent<Button>().onClick.RemoveAllListeners();
        ResetPlayerButtonGO.GetComponent<Button>().onClick.AddListener(() =>
        {
            GameController.Instance.player.SimpleRescue();
        });
    }

    // RESTART BUTTON FUNCTIONS

    private RCCCarControllerV2 carControl;
    public void SetRestartButtonInMission(bool isInMission)
    {
        // Clearing first keeps the action added here from piling up on top of actions from earlier
        // calls.
        RestartButton.onClick.RemoveAllListeners();
        if (isInMission)
        {
            RestartButton.onClick.AddListener(() =>
            {
                // In a mission, Restart initializes the current mission again instead of reloading
                // the scene.
                GameController.Instance.missionManager.Initialize();
            });
        }
        else
        {
            RestartButton.onClick.AddListener(() =>
            {
                Loading.LoadLevel("Game");
            });
        }
    }

    public void OnRestarMissionButtonClick()
    {
        Loading.LoadLevel("Game");
    }

    public void OnMenuButtonInPauseClick()
    {
        Loading.LoadLevel("Menu");
    }

    // START TIMER FUNCTIONS

    public void StartTimerAtStartRace()
    {
        StartCoroutine(TimerAtStart());
    }

    /// <summary>
    /// Shows 3, 2 and 1 for one second each, fires OnStartTimerEnd, then shows START for one more
    /// second before hiding the label, about four seconds in all.
    /// </summary>
    private IEnumerator TimerAtStart()
    {
        StartTimerTextGO.SetActive(true);
        var i = 3;
        // A single WaitForSeconds instance is reused for every step.
        var time = new WaitForSeconds(1);
        while (i > 0)
        {
            StartTimerText.text = i.ToString();
            yield return time;
            i--;
        }
        // Subscribers run when START appears, not when the label hides.
        OnStartTimerEnd.Invoke();
        StartTimerText.text = "START";
        yield return time;
        StartTimerTextGO.SetActive(false);
    }

    public void StartInGameTimer(int duration, bool isNeedStartWait)
    {
        InGameTimer.StartTimer(duration, isNeedStartWait);
    }
    public void StartSingleRideTimer(int duration, bool isNeedStartWait)
    {
        SingleRideTimer.StartTimer(duration, isNeedStartWait);
    }

    public void SetRewardText(int i)
    {
        GoldTextAtWinMenu.text = i.ToString();
    }
    private float InGamePointMessageStartY;

    public void DeactivateNextMissionButton()
    {
        NextMission.SetActive(false);
    }

    public void SetPlaceText(int place)
    {
        // The total counts the AI controllers plus the player, so place 2 with 3 AI cars shows
        // "PLACE: 2/4".
        PlaceText.text = "PLACE: " + place + "/" + (GameController.Instance.raceController.aiControllers.Length+1);
    }

    /// <summary>
    /// The lap count defaults to 3, so SetLapText(2) shows "LAP: 2/3".
    /// </summary>
    public void SetLapText (int curLap, int countOfLap=3)
    {
        LapText.text = "LAP: " + curLap + "/" + countOfLap;
    }

    public void OnNextLevelButtonClick()
    {
        // From mission level maxCountLevels on, this returns to the menu instead of loading another
        // level.
        if (PlayerData.Instance.missionLevel >= PlayerData.Instance.maxCountLevels)
        {
            Loading.LoadLevel("Menu");
        }
        else
        {
            Loading.LoadLevel("Game");
        }
        
    }

}
