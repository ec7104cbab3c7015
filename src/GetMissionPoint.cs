/*
 * Starts a mission when the player enters this trigger, setting its missionId before the mission
 * manager initializes it.
 */
using UnityEngine;

public class GetMissionPoint : MonoBehaviour
{
    public int missionId;
    public int neededLevel;
    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("Player"))
        {
            GameController.Instance.missionManager.SetCurrentMissionId(missionId);
            GameController.Instance.missionManager.Initialize();
        }
    }
}
