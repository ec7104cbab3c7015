using UnityEngine;

/// <summary>
/// A trigger on the track that tells TaskController which racer passed it.
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public int checkpointIndex;

    void OnTriggerEnter(Collider other)
    {
        RacerId racer = other.GetComponentInParent<RacerId>();
        if (other.CompareTag("Player"))
        {
            GameController.Instance.missionManager.taskController.OnCheckpointPassed(0, checkpointIndex);
        }
        else if (racer)
        {
            GameController.Instance.missionManager.taskController.OnCheckpointPassed(racer.id, checkpointIndex);
        }
    }
}
