// Stand-in for the outside car controller package: the car, its AI driver and waypoints, the chase
// and orbit cameras, and the car's own camera component. No car is driven: the members hold what
// the scripts set and read. It is not the package's code.
using System.Collections.Generic;
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float maxspeed = 180f;
    public float engineTorque = 1500f;
    public float brake = 250f;
    public float steerHelper = 0.1f;
    public bool mobileController;
    public bool engineRunning;

    public void KillOrStartEngine() { engineRunning = !engineRunning; }
}

public class RCCAIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}

public class RCCAICarController : MonoBehaviour
{
    public RCCAIWaypointsContainer waypointsContainer;

    public void Init() { waypointsContainer = FindObjectOfType<RCCAIWaypointsContainer>(); }
}

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance = 6f;
    public float height = 2f;
    public float heightOffset;
    public float heightDamping = 2f;
    public float minimumFOV = 50f;
    public float maximumFOV = 70f;
}

public class RCCCameraOrbit : MonoBehaviour
{
    public Transform target;
}

/// <summary>The car's own camera component: once enabled, the main camera follows its car.</summary>
public class RCCCarCameraConfig : MonoBehaviour
{
    void OnEnable()
    {
        RCCCarCamera carCamera = Camera.main ? Camera.main.GetComponent<RCCCarCamera>() : null;
        if (carCamera) carCamera.playerCar = transform;
    }
}
