using UnityEngine;

/// <summary>
/// Follows each racer through the mission's checkpoints; the player is racer 0. Checkpoint 0 is the
/// start line, so a lap passes checkpoints 1 to the last in order and wraps at one less than the
/// checkpoint count, as RaceController.SetGetPoint counts it.
/// </summary>
public class TaskController : MonoBehaviour
{
    private Mission mission;
    private int[] visitedCheckpoints = new int[1];

    public void Navigator(Mission mission)
    {
        this.mission = mission;
        System.Array.Clear(visitedCheckpoints, 0, visitedCheckpoints.Length);
        Activate(true);
    }

    public void SetCheckpoints(int racers)
    {
        visitedCheckpoints = new int[racers];
    }

    public void ZeroVisitedCheckpoint(int racer)
    {
        visitedCheckpoints[racer] = 0;
    }

    public void StartNewLap()
    {
        ZeroVisitedCheckpoint(0);
    }

    /// <summary>
    /// MissionManager cleans up before the first mission is set, when there are no checkpoints yet.
    /// </summary>
    public void Activate(bool isActive)
    {
        if (mission != null)
        {
            mission.checkpoints.gameObject.SetActive(isActive);
        }
    }

    public void ActiveAllCheckpoints()
    {
        if (mission != null)
        {
            for (int i = 0; i < mission.checkpoints.childCount; i++)
            {
                mission.checkpoints.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public Vector3 GetPrevCheckPointPosition()
    {
        return mission.checkpoints.GetChild(visitedCheckpoints[0]).position;
    }

    public Vector3 GetNextCheckPointPosition()
    {
        return mission.checkpoints.GetChild((visitedCheckpoints[0] + 1) % mission.checkpoints.childCount).position;
    }

    /// <summary>
    /// Only the next checkpoint of a racer counts. A lap that the player finishes moves the mission on.
    /// </summary>
    public void OnCheckpointPassed(int racer, int checkpointIndex)
    {
        if (checkpointIndex != visitedCheckpoints[racer] + 1)
        {
            return;
        }
        visitedCheckpoints[racer] = checkpointIndex;
        RaceController race = GameController.Instance.raceController;
        int lapsBefore = race.laps[racer];
        if (racer == 0)
        {
            race.SetLastCheckPoint(checkpointIndex);
        }
        race.SetGetPoint(racer, checkpointIndex);
        if (racer == 0 && race.laps[0] > lapsBefore)
        {
            GameController.Instance.missionManager.OnActionDone(mission.key, 1);
        }
    }
}
