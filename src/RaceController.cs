/*
 * Tracks race progress for the player and the AI cars and turns it into a live place shown in the
 * game menu. Init must run after the player's car is set up. It gathers the AI controllers,
 * destroys the cars not kept for the current mode, numbers the rest from 1 and sizes the per-racer
 * arrays, where index 0 is the player. Checkpoint callbacks then feed SetGetPoint and
 * SetTimeAtPoint, and a coroutine recomputes the place every half second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Race
{
    public int trackId;
    public int lapCount = 2;
}

public class RaceController : MonoBehaviour 
{
    [HideInInspector]
    public Transform player;
    public RCCAICarController[] aiControllers;
    private int countOfWaypoints;

    [Tooltip("время одного круга на каждой и з трасс. Индех - id трассы. Значение время в секундах на прохождения трассы одного круга.")]
    public int[] LapTimes = new int[] { 180, 180, 180, 180, 180, 180, 180, 180 };
    public int MaxCountBots = 1;

    [HideInInspector]
    public int[,] times;
    [HideInInspector]
    public int[] getPoints;
    [HideInInspector]
    public int[] laps;
    
    public Race[] races;

    private int playerPlace = 1;
    private int playerLastCheckPoint;

    private WaitForSeconds time = new WaitForSeconds(.5f);

    private int timer;
    public int GetTimeOnTrack()
    {
        // missionLevel counts from 1. The limit is laps times (lap time + 5) seconds, so 2 laps on
        // a 180-second track give 370.
        int trackId = races[PlayerData.Instance.missionLevel - 1].trackId;
        int lapCount = races[PlayerData.Instance.missionLevel - 1].lapCount;
        Debug.LogFormat("Task id:= {0} lapcount:= {1}", trackId, lapCount);
        int lap = LapTimes[trackId];
        return lapCount * (lap + 5);
    }

    public int[] lastCheckpoints;
    public void Init()
    {
        player = GameController.Instance.player.currentPlayerCarTransform;
        aiControllers = GameController.Instance.player.Cars.FindAll(car => car.GetComponent<RCCAICarController>()).Select(car => car.GetComponent<RCCAICarController>()).ToArray();
        List<RCCAICarController> aiController = new List<RCCAICarController>(aiControllers);
        MaxCountBots = PlayerData.Instance.CurrentGameMode == GameMode.SingleRide ? 0 : MaxCountBots;
        if (aiControllers.Length - MaxCountBots > 0)
        {
            for (int i = 0; i < aiControllers.Length; i++)
            {
                // Cars never tagged Enemy are destroyed, and in SingleRide the Enemy cars are
                // destroyed too.
                if ((aiControllers[i].tag == "Untagged") || (PlayerData.Instance.CurrentGameMode == GameMode.SingleRide && aiControllers[i].tag == "Enemy"))
                    Destroy(aiControllers[i].gameObject);
            }
            if (MaxCountBots != 0)
            {
                // The destroyed cars are still listed, so only the cars tagged Enemy are kept.
                aiController.RemoveAll(x => x.tag != "Enemy");
            }
            else aiController.Clear();
            aiControllers = aiController.ToArray();
        }

        for (int i = 0; i < aiControllers.Length; i++)
        {
            // Id 0 is the player, so aiControllers[i] owns slot i + 1 of the per-racer arrays.
            aiControllers[i].GetComponent<RacerId>().id = i + 1;
            aiControllers[i].Init();
        }

        if (PlayerData.Instance.CurrentGameMode == GameMode.Racing)
        {
            // Racing takes its columns from the first bot's waypoints, so at least one bot must
            // remain. Other modes keep a single row, for the player, sized by the mission's
            // checkpoints.
            times = new int[aiControllers.Length + 1, aiControllers[0].waypointsContainer.waypoints.Count];
        }
        else
        {
            times = new int[1, GameController.Instance.missionManager.thisMission.checkpoints.childCount];
        }
        getPoints = new int[aiControllers.Length + 1];
        laps = new int[aiControllers.Length + 1];
        lastCheckpoints = new int[aiControllers.Length + 1];
        GameController.Instance.missionManager.taskController.SetCheckpoints(aiControllers.Length + 1);

        StartCoroutine(Calculate());
    }

    /// <summary>
    /// The changes stack with each call. A raceId of 10 lowers max speed by 5, raises torque by 700
    /// and raises steerHelper by 10, while a raceId of 2 cuts torque by 100.
    /// </summary>
    public void AddEnemySpeed(int raceId)
    {
        for (int i = 0; i < aiControllers.Length; i++)
        {
            aiControllers[i].GetComponent<RCCCarControllerV2>().maxspeed = aiControllers[i].GetComponent<RCCCarControllerV2>().maxspeed + ((raceId * 1.5f) - 20f);
            aiControllers[i].GetComponent<RCCCarControllerV2>().engineTorque = aiControllers[i].GetComponent<RCCCarControllerV2>().engineTorque + ((raceId * 100f) - 300f);
            aiControllers[i].GetComponent<RCCCarControllerV2>().steerHelper= aiControllers[i].GetComponent<RCCCarControllerV2>().steerHelper + raceId;
        }
    }

    public void SetWaypointsCount(int count)
    {
        countOfWaypoints = count;
    }
    public void SetLastCheckPoint(int id)
    {
        playerLastCheckPoint = id;
        SetTimeAtPoint(0, id);
    }

    IEnumerator Calculate()
    {
        // Disabling the component ends the loop at its next check.
        while (enabled)
        {
            yield return time;
            CalculatePlaces();
        }
    }

    private void CalculatePlaces()
    {
        playerPlace = 1;
        // && binds tighter than ||, so a bot counts as ahead when it is on a later lap, on the
        // same lap with more points, or level on both and nearer the player's next checkpoint. For
        // example, one bot a lap ahead and one behind give place 2.
        for (int i = 1; i < getPoints.Length; i++)
        {
            if ((Vector3.Distance(player.position, GameController.Instance.missionManager.taskController.GetNextCheckPointPosition()) > Vector3.Distance(aiControllers[i - 1].transform.position, GameController.Instance.missionManager.taskController.GetNextCheckPointPosition()))
                && getPoints[i] == getPoints[0]
                && laps[i] == laps[0]
                || (getPoints[i] > getPoints[0]
                && laps[i] == laps[0]
                || laps[i] > laps[0]))
            {
                playerPlace++;
            }
        }
        GameController.Instance.gameMenu.SetPlaceText(playerPlace);
    }

    public void SetTimeAtPoint(int racerId, int checkpointId)
    {
        if (times != null)
        {
            times[racerId, checkpointId] = timer;
        }
    }

    public int CheckFinalPlace()
    {
        // Recomputes at once instead of waiting for the next half-second tick.
        CalculatePlaces();
        return playerPlace;
    }

    public void SetGetPoint(int racerId, int checkpointId)
    {
        if (getPoints != null)
        {
            lastCheckpoints[racerId]++;
            getPoints[racerId]++;
            // A lap closes one point short of the full count. With 10 waypoints, the ninth point
            // adds a lap and zeroes both counters; without bots, the mission's checkpoint count is
            // used instead.
            if (aiControllers.Length>0)
            {
                if (getPoints[racerId] == aiControllers[0].waypointsContainer.waypoints.Count - 1)
                {
                    GameController.Instance.missionManager.taskController.ZeroVisitedCheckpoint(racerId);
                    laps[racerId] += 1;
                    getPoints[racerId] = 0;
                    lastCheckpoints[racerId] = 0;
                }
            }
            else
            {
                if (getPoints[racerId] == GameController.Instance.missionManager.thisMission.checkpoints.childCount - 1)
                {
                    GameController.Instance.missionManager.taskController.ZeroVisitedCheckpoint(racerId);
                    laps[racerId] += 1;
                    getPoints[racerId] = 0;
                    lastCheckpoints[racerId] = 0;
                }
            }
        }
    }
}
