using UnityEngine;

public class SuccesMissionIds : MonoBehaviour {

    GetMissionPoint[] missions;
	
    void Start()
    {
        missions = GetComponentsInChildren<GetMissionPoint>();
        SetSuccesIds();
	}
	
    public void SetSuccesIds()
    {
        // missionsCount is unused; ids simply follow child order from 0.
        int missionsCount = GameController.Instance.missionManager.missions.Length;
        for (int i = 0; i < missions.Length; i++)
        {
            missions[i].missionId = i;
        }
    }
}
