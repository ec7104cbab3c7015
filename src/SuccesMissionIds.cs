/*
 * At start, collects the child mission points once and assigns their ids; later calls to
 * SetSuccesIds reuse that collected array.
 */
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
        // Ids simply follow child order from 0.
        for (int i = 0; i < missions.Length; i++)
        {
            missions[i].missionId = i;
        }
    }
}
