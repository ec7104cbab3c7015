/*
 * Serializable description of one mission, edited in the inspector: its type, start and finish
 * points, checkpoints transform, progress needed to finish, timer settings, objects switched on or
 * off at start and at finish, and the player's car.
 */
using UnityEngine;

[System.Serializable]
public class Mission 
{
    public MissionManager.MissionType missionType;

    public Transform positionStart;
    public Transform positionFinish;
    public Transform checkpoints;
    public int progressToFinish;

    public string key;
    public bool isNeedTimer;
    public int timerDuration;

    [Header("AT START")]
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDeactivateStart;

    [Header("AT FINISH")]
    public GameObject[] objectsToActivateFinish;
    public GameObject[] objectsToDeactivate;
    public CarType playerCar;
}
