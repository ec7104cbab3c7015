/*
 * An editor context-menu action that numbers the child checkpoints from 0, in the order
 * GetComponentsInChildren returns them.
 */
using UnityEngine;

public class SetCheckpointsIds : MonoBehaviour 
{
    [ContextMenu("SetIds")]
    public void SetIds()
    {
        Checkpoint[] checkpoints = GetComponentsInChildren<Checkpoint>();
        for (int i = 0; i < checkpoints.Length; i++)
        {
            checkpoints[i].checkpointIndex = i;
        }
    }
}
