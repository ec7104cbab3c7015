/*
 * Sets up the player's car from a list of cars, then moves it, rescues it and adds dirt effects.
 * Init picks the car whose type equals the selected car type as the player's and caches its
 * controller, transform and Rigidbody. It turns each other car into an AI racer and tags up to
 * RaceController.MaxCountBots of them Enemy. RaceController.Init reads those added AI controllers
 * and tags, so this Init must run first. Update fades a dirt overlay on the screen and replays
 * drill particles while isInDirt is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerController : MonoBehaviour {
    private GameObject currentPlayerCarGO;
    [HideInInspector]
    public Transform currentPlayerCarTransform;
    [HideInInspector]
    public RCCCarControllerV2 playerRCC;
    [HideInInspector]
    public Rigidbody playerRigidbody;
    private float tempMaxSpeed;

    public ParticleSystem[] dirtParticles;

    public bool isInDirt;

    public List<CarManager> Cars;

    [ContextMenu("Init Default Data")]
    private void InitDefaultData()
    {
        // Prices go by list position, so Cars may hold at most eleven cars, and only the first is
        // marked bought. Each car's start parameters are its RCC values truncated to int, with
        // Tires taken from steerHelper.
        int[] prices = new int[] { 0, 800, 2350, 3150, 4250, 5450, 7000, 8450, 10050, 12000, 14000 };
        PlayerData.Instance.DefaultCarParameters.cars = new List<CarData>();
        for (int i = 0; i < Cars.Count; i++)
        {
            CarManager car = Cars[i];
            CarData carData = new CarData();
            carData.bouth = i == 0;
            carData.price = prices[i];
            carData.type = car.myType;
            carData.StartCarParamters = new CarParamters();
            carData.StartCarParamters.Engine = (int)car.RCC.engineTorque;
            carData.StartCarParamters.Brake = (int)car.RCC.brake;
            carData.StartCarParamters.Tires = (int)car.RCC.steerHelper;
            PlayerData.Instance.DefaultCarParameters.cars.Add(carData);
        }
    }

    public void Init()
    {
        SetCurrentCar();
    }

    private void SetCurrentCar()
    {
        List<GameObject> aiCars = new List<GameObject>();
        CarType currentCarType = PlayerData.Instance.CurrentSelectedCarType;
        int enemyCount = 0;
        for (int i = 0; i < Cars.Count; i++)
        {
            Cars[i].gameObject.SetActive(true);
            // If several cars match, the last one wins. One car must match, since playerRCC is
            // read right after the loop.
            if (Cars[i].myType == currentCarType)
            {
                playerRCC = Cars[i].RCC;
                Cars[i].RCCCameara.enabled = true;
                Cars[i].tag = "Player";
                currentPlayerCarGO = Cars[i].gameObject;
                currentPlayerCarTransform = currentPlayerCarGO.transform;
                playerRigidbody = Cars[i].rb;
            }
            else
            {
                Cars[i].gameObject.AddComponent<RacerId>();
                Cars[i].gameObject.AddComponent<RCCAICarController>();
                Cars[i].RCCCameara.enabled = false;
                aiCars.Add(Cars[i].gameObject);
                // Only the first MaxCountBots non-player cars get the Enemy tag. The rest keep
                // their tag, and RaceController.Init destroys the ones still Untagged.
                if (enemyCount < GameController.Instance.raceController.MaxCountBots)
                {
                    Cars[i].tag = "Enemy";
                    enemyCount++;
                }
            }
        }

        tempMaxSpeed = playerRCC.maxspeed;
        playerRCC.mobileController = !Application.isEditor;
        
        GetDirt();
    }

    private void GetDirt()
    {
        // PlayDirt and StopDirt act only on particle systems under the player's car whose names
        // contain "Drill".
        dirtParticles = currentPlayerCarTransform.GetComponentsInChildren<ParticleSystem>().ToList().FindAll(part => part.name.Contains("Drill")).ToArray();
    }
    
    /// <summary>
    /// Counts how many halvings bring i down to 1, which is the floor of log2 for positive i. For
    /// example, 10 goes to 5, 2, 1, giving 3; an i of 1 or less gives 0.
    /// </summary>
    private int GetDegreeOfTwo(int i)
    {
        int result = 0;
        while (i > 1)
        {
            i /= 2;
            result++;
        }
        return result;
    }

    public void SetPlayerPosition(Vector3 position, Quaternion rotation, bool isNeedStopPlayer = false)
    {
        Debug.Log("SetPlayerPosition");
        GameController.Instance.player.playerRigidbody.velocity = Vector3.zero;
        GameController.Instance.player.playerRigidbody.angularVelocity = Vector3.zero;
        // Searches the Terrain layer from 100 units above the target over 150 units, so ground up
        // to 50 units below is found. The car is set 0.3 units above the hit; with no hit the raw
        // position is used.
        if (Physics.Raycast(position + Vector3.up * 100, Vector3.down, out hit, 150, 1 << LayerMask.NameToLayer("Terrain")))
        {
            currentPlayerCarTransform.position = hit.point + Vector3.up * 0.3f;
        }
        else
        {
            currentPlayerCarTransform.position = position;
        }
        currentPlayerCarTransform.rotation = rotation;
        if (isNeedStopPlayer)
        {
            currentPlayerCarTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    public void SetActivePlayerRCC(bool isActive)
    {
        // The body is kinematic while inactive, so physics stops moving the car. The engine call
        // runs whenever the engine is off, whatever isActive is.
        playerRigidbody.isKinematic = !isActive;

        if (!playerRCC.engineRunning)
        {
            playerRCC.KillOrStartEngine();
        }
    }

    public void SimpleRescue()
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        // Places the car one unit above the previous checkpoint and turns it to face the next one.
        currentPlayerCarTransform.position = GameController.Instance.missionManager.taskController.GetPrevCheckPointPosition() + Vector3.up;
        currentPlayerCarTransform.LookAt(GameController.Instance.missionManager.taskController.GetNextCheckPointPosition());
    }

    public void RescueAfterWater()
    {
        SimpleRescue();
    }

    private Quaternion tempRot;
    private void SetZeroRotation()
    {
        playerRigidbody.velocity = Vector3.zero;
        playerRigidbody.angularVelocity = Vector3.zero;
        tempRot = currentPlayerCarTransform.rotation;
        tempRot.x = 0;
        tempRot.z = 0;
        tempRot.w = 1;
        currentPlayerCarTransform.rotation = tempRot;
    }

    RaycastHit hit;
    float distance;
    float TimeDirtEmmission;
    private void Update()
    {
        if (isInDirt)
        {
            // A drill particle burst is replayed every half second. The overlay alpha climbs 0.01
            // per frame until it reaches about 0.5, which takes roughly 50 frames from clear.
            TimeDirtEmmission += Time.deltaTime;
            if (TimeDirtEmmission > 0.5f)
            {
                TimeDirtEmmission = 0;
                PlayDirt();
            }
            if (GameController.Instance.gameMenu.DirtImage.color.a < 0.5f)
            {
                var c = GameController.Instance.gameMenu.DirtImage.color;
                GameController.Instance.gameMenu.DirtImage.color = new Color(c.r, c.g, c.b, c.a + 0.01f);
            }
        }
        else
        {
            // Outside dirt, the particles are stopped and cleared every frame and the overlay
            // fades out by 0.01 per frame.
            StopDirt();
            if (GameController.Instance.gameMenu.DirtImage.color.a > 0f)
            {
                var c = GameController.Instance.gameMenu.DirtImage.color;
                GameController.Instance.gameMenu.DirtImage.color = new Color(c.r, c.g, c.b, c.a - 0.01f);
            }
        }
    }

    private void PlayDirt()
    {
        for (int i = 0; i < dirtParticles.Length; i++)
        {
            dirtParticles[i].Play(true);
        }
    }

    private void StopDirt()
    {
        for (int i = 0; i < dirtParticles.Length; i++)
        {
            dirtParticles[i].Stop(true);
            dirtParticles[i].Simulate(0f);
        }
    }
}
