using UnityEngine;

/// <summary>
/// The Game scene's start. RaceController.Init reads the mission that MissionManager.Init loads,
/// and both need the cars that PlayerController.Init sets up.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public PlayerController player;
    public MissionManager missionManager;
    public GameMenuController gameMenu;
    public RaceController raceController;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        player.Init();
        missionManager.Init();
        raceController.Init();
    }
}
