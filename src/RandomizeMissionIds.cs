/*
 * At start, gives each child mission point a random mission id from 0 up to, but not including,
 * the mission manager's mission count.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RandomizeMissionIds : MonoBehaviour
{
    GetMissionPoint[] missions;
    
    void Start () {
        missions = GetComponentsInChildren<GetMissionPoint>();
        SetRandomIds();
	}

    public void SetRandomIds()
    {
        int missionsCount = GameController.Instance.missionManager.missions.Length;
        if (missions != null)
        {
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i].missionId = UnityEngine.Random.Range(0, missionsCount);
            }
        }
    }
}
