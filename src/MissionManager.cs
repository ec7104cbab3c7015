/*
 * Runs one race level: it picks the track and mission sequence for the selected race, places the
 * player and enemy cars on start points fitted to the terrain, counts mission progress and ends in
 * a win or a loss. Init hooks the countdown end and calls SetCurrentMissionId, then Initialize.
 * Initialize clears the last run, loads thisMultiMission and thisMission, and fills the AI
 * waypoints from the mission checkpoints. Progress arrives through OnActionDone or
 * ChangeMissionProgress. Each finished sub-mission starts the next entry of multiMission, and
 * after the last one CompleteMission pays gold or calls LoseMission. Small helper components for
 * cached transforms, track containers and collision reactions follow.
 */
using AppAdvisory.VSRATE;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
	private int maxProgress;

	private int curProggess;

	[SerializeField]
	public TaskController taskController;	
	[SerializeField]
	public MultiMission[] missions;

	[HideInInspector]
	public MultiMission thisMultiMission;

	[HideInInspector]
	public Mission thisMission;

	/// <summary>
	/// Index of the active entry in thisMultiMission.multiMission. CleanMission sets it to 0 and
	/// ChangeMissionProgress advances it.
	/// </summary>
	private int missionIndex;

	public GameObject GetMissionPointsContainer;	

	public RandomizeMissionIds randomizerIds;

	/// <summary>
	/// Holds the trackId of the selected race and is used as the index into missions, so several
	/// races can share one track layout.
	/// </summary>
	public int currentMission
	{
		get;
		private set;
	}

	public MissionType currentMissionType
	{
		get;
		private set;
	}

	public int currentProgress
	{
		get;
		private set;
	}

	/// <summary>
	/// Index into raceController.races. SetCurrentMissionId assigns it and StartNextLevel advances
	/// it.
	/// </summary>
	private int raceId;
	
	private RCCAIWaypointsContainer waypointContainer;

	/// <summary>
	/// Gold paid on a win. CompleteMission adds to it on each win, and no method here sets it back,
	/// so it grows from one win to the next.
	/// </summary>
	private int reward = 90;
	private int rewardStep = 20;
	private int addedPoint = 50;

	/// <summary>
	/// Type of the sequence's first sub-mission. It is reset to None by CleanMission, so SetMission
	/// treats the first sub-mission of a new run as a type change.
	/// </summary>
	private MissionType firstType;

	private bool isCrachCarsText;

	public void Init()
	{
		// Runs when the pre-race countdown ends. It enables the player's car, and in SingleRide it
		// sets the timer from the track time. Each Init call adds one more handler with +=.
		GameController.Instance.gameMenu.OnStartTimerEnd += () =>
		{
			GameController.Instance.player.SetActivePlayerRCC(true);
			if (PlayerData.Instance.CurrentGameMode == GameMode.SingleRide)
			{
				thisMission.timerDuration = GameController.Instance.raceController.GetTimeOnTrack();
				GameController.Instance.gameMenu.StartSingleRideTimer(thisMission.timerDuration, false);
			}
			GameController.Instance.gameMenu.SetResetButtonInMission();
		};

		// missionLevel counts from 1 and races from 0, so level 1 loads race 0.
		SetCurrentMissionId(PlayerData.Instance.missionLevel - 1);
		Initialize();
	}

	public void SetCurrentMissionId(int missionId)
	{
		raceId = missionId;
		currentMission = GameController.Instance.raceController.races[raceId].trackId;
	}

	public void Initialize()
	{
		// CleanMission must run first, because it resets missionIndex and firstType, which
		// LoadCurrentMission and SetMission read. Without it a restart would resume partway
		// through the sequence.
		CleanMission();

		// Timer
		GameController.Instance.gameMenu.StartTimerAtStartRace();

		// Car control stays off until the countdown handler added in Init turns it back on.
		GameController.Instance.player.SetActivePlayerRCC(false);

		LoadCurrentMission();

		SetMission();
		randomizerIds.SetRandomIds();

		if (!waypointContainer)
			waypointContainer = FindObjectOfType<RCCAIWaypointsContainer>();

		// The checkpoint children replace the AI waypoints in child order, and the race controller
		// gets their count.
		if (thisMission.checkpoints)
		{
			waypointContainer.waypoints.Clear();
			GameController.Instance.raceController.SetWaypointsCount(thisMission.checkpoints.childCount);
			for (int i = 0; i < thisMission.checkpoints.childCount; i++)
			{
				waypointContainer.waypoints.Add(thisMission.checkpoints.GetChild(i));
			}
		}
		
		//Place cars
		Transform botPositionsTr = thisMultiMission.transform.FindChild("BotStartPoints");
		List<CarManager> carList = GameController.Instance.player.Cars;
		int carIndex = 0;
		// i counts placed enemies and j counts placed players. Enemies take start points 0 to
		// childCount-2, and the last child is kept for the player. The loop ends when the car list
		// runs out, or once the enemy slots are full and the player is placed. With 4 points,
		// enemies go to 0, 1 and 2 and the player goes to 3.
		for (int i = 0, j = 0; carIndex < carList.Count && (i < botPositionsTr.childCount - 1 || j == 0); carIndex++)
		{
			if (carList[carIndex].tag == "Enemy")
			{
				carList[carIndex].transform.position = botPositionsTr.GetChild(i).position;
				carList[carIndex].transform.rotation = botPositionsTr.GetChild(i).rotation;
				DropCar(TypeBounding.Renderer, carList[carIndex].transform);
				i++;
			}
			else if (carList[carIndex].tag == "Player")//Player.
			{
				carList[carIndex].transform.position = botPositionsTr.GetChild(botPositionsTr.childCount - 1).position;
				carList[carIndex].transform.rotation = botPositionsTr.GetChild(botPositionsTr.childCount - 1).rotation;
				DropCar(TypeBounding.Renderer, carList[carIndex].transform);
				j++;
			}
		}
		GameController.Instance.raceController.AddEnemySpeed(raceId);
		GMHZ_Show.Instance.ShowNow();
	}

	/// <summary>
	/// Lifts the car 1000 units so that the downward rays start above the terrain. It then either
	/// fits the car to the ground under its four sides or drops it straight down (None), and
	/// finally raises it 1.8 units. If the measured bounds have zero size, the car stays lifted.
	/// </summary>
	private void DropCar(TypeBounding typeBounding, Transform trans)
	{
		trans.position += Vector3.up * 1000f;
		if (typeBounding != TypeBounding.None)
		{
			// With identity rotation the world-space renderer bounds match the car's own length
			// and width, not a box around a rotated car.
			Quaternion oldRotation = trans.rotation;
			trans.rotation = Quaternion.identity;
			Bounds bounds = GetBounds(typeBounding, trans);
			trans.rotation = oldRotation;

			if (bounds.size != Vector3.zero)
				CalculateNormals(bounds, ref trans);
		}
		else
		{
			trans.position = GetTerrainPoint(trans.position);
		}
		trans.position += Vector3.up * 1.8f;
	}

	/// <summary>
	/// Merges renderer bounds, collider bounds or both from the object and its children, using the
	/// overall min and max on each axis. The result is centred on the transform position, not on
	/// the merged centre. If no component matches, the list is empty and Max throws, so the object
	/// needs at least one.
	/// </summary>
	private Bounds GetBounds(TypeBounding typeBounding, Transform trans)
	{
		List<Bounds> limits = new List<Bounds>();

		if (typeBounding == TypeBounding.Both || typeBounding == TypeBounding.Renderer)
		{
			limits.AddRange(trans.GetComponentsInChildren<SkinnedMeshRenderer>().Select(r => r.bounds));
			limits.AddRange(trans.GetComponentsInChildren<MeshRenderer>().Select(r => r.bounds));
		}
		if (typeBounding == TypeBounding.Both || typeBounding == TypeBounding.Collider)
		{
			limits.AddRange(trans.GetComponentsInChildren<Collider>().Select(r => r.bounds));
		}

		float xMax = limits.Select(b => b.max.x).Max();
		float xMin = limits.Select(b => b.min.x).Min();
		float xSize = xMax - xMin;

		float yMax = limits.Select(b => b.max.y).Max();
		float yMin = limits.Select(b => b.min.y).Min();
		float ySize = yMax - yMin;

		float zMax = limits.Select(b => b.max.z).Max();
		float zMin = limits.Select(b => b.min.z).Min();
		float zSize = zMax - zMin;

		Vector3 size = new Vector3(xSize, ySize, zSize);

		return new Bounds(trans.position, size);
	}

	/// <summary>
	/// Samples the terrain under the car's front, back, right and left edges, each extents away
	/// from the centre. It takes the closest points between the front-back line and the right-left
	/// line, and the higher one becomes the new position. Forward runs back to front and right runs
	/// to the right point, and Cross(forward, right) gives up. On flat ground this yields world up.
	/// </summary>
	private void CalculateNormals(Bounds bounds, ref Transform trans)
	{
		Vector3 pFwd = trans.position + trans.forward * bounds.extents.z;
		Vector3 pBack = trans.position - trans.forward * bounds.extents.z;
		Vector3 pRight = trans.position + trans.right * bounds.extents.x;
		Vector3 pLeft = trans.position - trans.right * bounds.extents.x;
		Vector3 pointFwd = GetTerrainPoint(pFwd);
		Vector3 pointBack = GetTerrainPoint(pBack);
		Vector3 pointRight = GetTerrainPoint(pRight);
		Vector3 pointLeft = GetTerrainPoint(pLeft);
		Vector3 SegmentPoint1;
		Vector3 SegmentPoint2;
		CalculateLineLineIntersection(pointFwd, pointBack, pointRight, pointLeft, out SegmentPoint1, out SegmentPoint2);
		Vector3 pointIntersaction;
		if (SegmentPoint1.y > SegmentPoint2.y)
		{
			pointIntersaction = SegmentPoint1;
		}
		else
		{
			pointIntersaction = SegmentPoint2;
		}

		Vector3 vectorForward = pointFwd - pointBack;
		Vector3 vectorRight = pointRight - pointIntersaction;
		Vector3 vectorUp = Vector3.Cross(vectorForward, vectorRight);

		trans.rotation = Quaternion.LookRotation(vectorForward, vectorUp);
		trans.position = pointIntersaction;
	}

	/// <summary>
	/// Casts up to 10000 units down against the Terrain layer only. A miss returns Vector3.zero.
	/// </summary>
	private Vector3 GetTerrainPoint(Vector3 point)
	{
		Vector3 result = new Vector3();

		Ray ray = new Ray(point, Vector3.down);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 10000f, 1 << LayerMask.NameToLayer("Terrain")))
		{
			result = hit.point;
		}
		return result;
	}

	/// <summary>
	/// Finds the closest points between two infinite 3D lines. It solves for mua and mub so that
	/// the joining segment is perpendicular to both lines. It returns false for a zero-length line
	/// or for parallel lines (denominator near zero), and the outputs stay zero. Example: the line
	/// (0,0,1)→(0,0,-1) and the line (1,0,0)→(-1,0,0) give d1343=2, d1321=-2, d4343=d2121=4,
	/// d4321=0 and denom=16, so mua=mub=0.5 and both points are the origin.
	/// </summary>
	bool CalculateLineLineIntersection(Vector3 line1Point1, Vector3 line1Point2, Vector3 line2Point1, Vector3 line2Point2, out Vector3 resultSegmentPoint1, out Vector3 resultSegmentPoint2)
	{
		resultSegmentPoint1 = Vector3.zero;
		resultSegmentPoint2 = Vector3.zero;

		Vector3 x1 = line1Point1;
		Vector3 x2 = line1Point2;
		Vector3 y1 = line2Point1;
		Vector3 y2 = line2Point2;

		Vector3 x1y1 = x1 - y1;
		Vector3 y2y1 = y2 - y1;
		if (y2y1.sqrMagnitude < float.Epsilon)
		{
			return false;
		}
		Vector3 x2x1 = x2 - x1;
		if (x2x1.sqrMagnitude < float.Epsilon)
		{
			// One line is a zero length
			return false;
		}

		float d1343 = x1y1.x * y2y1.x + x1y1.y * y2y1.y + x1y1.z * y2y1.z;
		float d4321 = y2y1.x * x2x1.x + y2y1.y * x2x1.y + y2y1.z * x2x1.z;
		float d1321 = x1y1.x * x2x1.x + x1y1.y * x2x1.y + x1y1.z * x2x1.z;
		float d4343 = y2y1.x * y2y1.x + y2y1.y * y2y1.y + y2y1.z * y2y1.z;
		float d2121 = x2x1.x * x2x1.x + x2x1.y * x2x1.y + x2x1.z * x2x1.z;
		float denom = d2121 * d4343 - d4321 * d4321;
		if (Mathf.Abs(denom) < float.Epsilon)
		{
			return false;
		}
		float numer = d1343 * d4321 - d1321 * d4343;
		float mua = numer / denom;
		float mub = (d1343 + d4321 * mua) / d4343;
		resultSegmentPoint1.x = x1.x + mua * x2x1.x;
		resultSegmentPoint1.y = x1.y + mua * x2x1.y;
		resultSegmentPoint1.z = x1.z + mua * x2x1.z;
		resultSegmentPoint2.x = y1.x + mub * y2y1.x;
		resultSegmentPoint2.y = y1.y + mub * y2y1.y;
		resultSegmentPoint2.z = y1.z + mub * y2y1.z;
		return true;
	}
	
	/// <summary>
	/// Reruns Initialize with the same raceId.
	/// </summary>
	public void RestartMission()
	{
		Initialize();
	}

	private void LoadCurrentMission()
	{
		// Only debug builds stop on a negative index.
		if (Debug.isDebugBuild && currentMission < 0)
		{
			Debug.Log("Current mission was not set");
			return;
		}

		thisMultiMission = missions[currentMission];
		thisMission = thisMultiMission.multiMission[missionIndex];

		// The race's lap count overwrites the mission's progress target, and the lap display
		// starts at 1.
		thisMission.progressToFinish = GameController.Instance.raceController.races[raceId].lapCount;
		GameController.Instance.gameMenu.SetLapText(1, thisMission.progressToFinish);
	}

	private void SetMission()
	{
		// ActivatePlayer runs only when the type differs from firstType, which is recorded only at
		// index 0. For the sequence CrashCars, GetFinish, CrashCars, it runs for the first two and
		// skips the third.
		if (firstType != thisMission.missionType)
		{
			if (missionIndex == 0)
			{
				firstType = thisMission.missionType;
			}
			currentMissionType = thisMission.missionType;
			ActivatePlayer();
		}

		// Progress counts per sub-mission, not across the whole sequence.
		currentProgress = 0;
		taskController.Navigator(thisMission);
		ActivateMissionObjects();
	}

	private void ActivatePlayer()
	{
		isCrachCarsText = false;
		// Each call sets the handlers anew, so a timer end runs LoseMission once.
		GameController.Instance.gameMenu.InGameTimer.TimeEnd = () => 
		{
			GameController.Instance.gameMenu.LoseMenu.GetComponentInChildren<Text>().text = "You have lost the track!";
			LoseMission();
		};
		GameController.Instance.gameMenu.SingleRideTimer.TimeEnd = () =>
		{
			GameController.Instance.gameMenu.LoseMenu.GetComponentInChildren<Text>().text = "Time's up!";
			LoseMission();
		}; 
		// Only missions flagged isNeedTimer start the in-game timer.
		if (thisMission.isNeedTimer)
			GameController.Instance.gameMenu.StartInGameTimer(thisMission.timerDuration, true);

		switch (currentMissionType)
		{
			case MissionType.CrashCars:
				isCrachCarsText = false;
				break;
			case MissionType.GetFinish:
				GameController.Instance.gameMenu.SetRestartButtonInMission(true);
				break;
		}
	}

	public void CompleteMission()
	{
		GMHZ_Show.Instance.ShowNow();		

		// On the last level the next-mission button is disabled.
		if (PlayerData.Instance.missionLevel == PlayerData.Instance.maxCountLevels - 1)
		{
			GameController.Instance.gameMenu.DeactivateNextMissionButton();
		}
		// The rate prompt appears on odd levels from 3 upward: 3, 5, 7 and so on.
		if (PlayerData.Instance.missionLevel >= 3 && PlayerData.Instance.missionLevel % 2 == 1)
		{
			RateUsManager.ShowRateUsMessage();
		}
		

		int place = GameController.Instance.raceController.CheckFinalPlace();
		// A top-three place, or any finish in SingleRide, counts as a win.
		if (place == 1 || place == 2 || place == 3 || PlayerData.Instance.CurrentGameMode == GameMode.SingleRide)
		{
			// The highest level only moves up when the player won the newest open level and it is
			// not yet the last one.
			if (PlayerData.Instance.highestLevel < PlayerData.Instance.maxCountLevels - 1)
			{
				if (PlayerData.Instance.highestLevel == PlayerData.Instance.missionLevel)
					PlayerData.Instance.highestLevel++;
			}

			PlayerData.Instance.missionLevel++;

			// Example: in race mode, first place with missionLevel now 2 gives extraReward
			// (3-1)*30=60, so reward goes from 90 to 90+20*2+60=190. Third place adds no extra,
			// and SingleRide adds 20.
			int extraReward = PlayerData.Instance.CurrentGameMode == GameMode.SingleRide ? rewardStep : (3 - place) * 30;
			reward += rewardStep * PlayerData.Instance.missionLevel + extraReward;
			
			
			PlayerData.AddGold(reward);

			GameController.Instance.gameMenu.SetRewardText(reward);

			CleanMission(true);
			
			GameController.Instance.gameMenu.ShowWinMenu();
		}
		else
		{
			LoseMission();
		}
	}

	public void SetStartPosition()
	{
		GameController.Instance.player.SetPlayerPosition(thisMission.positionStart.position, thisMission.positionStart.rotation, true);
	}

	public void LoseMission()
	{
		CleanMission(true);
		GameController.Instance.gameMenu.ShowLoseMenu();
	}

	/// <summary>
	/// Stops the in-game timer, turns the checkpoints back on, hides the current mission's objects
	/// and resets the sequence state. It reads thisMission, so a mission must already be loaded.
	/// </summary>
	private void CleanMission(bool ShowAds = false)
	{
		if (!Application.isEditor && ShowAds)
		{
			GMHZ_Show.Instance.ShowNow();
		}

		GameController.Instance.gameMenu.InGameTimer.StopTimerForced();

		taskController.ActiveAllCheckpoints();
		DeactivateMissionObjects();
		taskController.Activate(false);

		firstType = MissionType.None;
		missionIndex = 0;
		GameController.Instance.gameMenu.SetRestartButtonInMission(false);

	}

	[ContextMenu("CompliteCurrentMission")]
	public void CompliteCurrentMission()
	{
		ChangeMissionProgress(1);
	}

	/// <summary>
	/// Example with progressToFinish 3: at progress 1 the lap text reads 2/3. At 2 the first finish
	/// object appears and the text reads 3/3. At 3 the sub-mission ends and the next one starts, or
	/// the level completes after the last. objectsToActivateFinish needs at least one element.
	/// </summary>
	public void ChangeMissionProgress(int param)
	{
		currentProgress += param;

		if (Debug.isDebugBuild)
		{
			Debug.Log("Current Mission: " + (missionIndex + 1) + "/" + thisMultiMission.multiMission.Length + "\n" + "Progress: " + currentProgress + "/" + thisMission.progressToFinish);
		}
		Debug.LogFormat("thisMission.progressToFinish = {0} thisMultiMission.multiMission.Length = {1}", thisMission.progressToFinish, thisMultiMission.multiMission.Length);

		if (currentProgress == thisMission.progressToFinish - 1 && thisMission.objectsToActivateFinish[0] != null)
		{
			thisMission.objectsToActivateFinish[0].SetActive(true);
		}

		if (currentProgress == thisMission.progressToFinish)
		{
			DeactivateMissionObjects();
			if (missionIndex == thisMultiMission.multiMission.Length - 1)
			{
				CompleteMission();
				
			}
			else
			{
				missionIndex++;
				thisMission = thisMultiMission.multiMission[missionIndex];
				SetMission();
			}
		}
		else
		{
			GameController.Instance.gameMenu.SetLapText(currentProgress + 1, thisMission.progressToFinish);
			taskController.StartNewLap();
		}
	}

	/// <summary>
	/// Only actions whose key matches the current sub-mission's key add progress.
	/// </summary>
	public void OnActionDone(string key, int value)
	{
		Debug.LogFormat("OnActionDone key = \"{0}\"", key);

		if (thisMission.key == key)
		{
			ChangeMissionProgress(value);
		}
	}

	private void ActivateMissionObjects()
	{
		int length = thisMission.objectsToActivate.Length;
		if (length > 0)
		{
			for (int i = 0; i < length; i++)
			{
				if (thisMission.objectsToActivate[i] != null)
				{
					thisMission.objectsToActivate[i].SetActive(true);
				}
			}
		}
		

		// The larger of the lap target and the number of sub-missions.
		maxProgress = (thisMission.progressToFinish >= thisMultiMission.multiMission.Length) ? thisMission.progressToFinish : thisMultiMission.multiMission.Length;
		length = thisMission.objectsToDeactivateStart.Length;
		if (length > 0)
		{
			for (int i = 0; i < length; i++)
			{
				if (thisMission.objectsToDeactivateStart[i] != null)
				{
					thisMission.objectsToDeactivateStart[i].SetActive(false);
				}
			}
		}
		// The points container is hidden while a mission runs, and DeactivateMissionObjects shows
		// it again.
		GetMissionPointsContainer.SetActive(false);
	}

	/// <summary>
	/// Hides the mission's objects, shows all of its finish objects and shows the points container
	/// again.
	/// </summary>
	private void DeactivateMissionObjects()
	{
		int length = thisMission.objectsToDeactivate.Length;
		if (length > 0)
		{
			for (int i = 0; i < length; i++)
			{
				if (thisMission.objectsToDeactivate[i] != null)
				{
					thisMission.objectsToDeactivate[i].SetActive(false);
				}
			}
		}
		

		length = thisMission.objectsToActivateFinish.Length;
		if (length > 0)
		{
			for (int i = 0; i < length; i++)
			{
				if (thisMission.objectsToActivateFinish[i] != null)
				{
					thisMission.objectsToActivateFinish[i].SetActive(true);
				}
			}
		}
		GetMissionPointsContainer.SetActive(true);
	}

	/// <summary>
	/// Advances raceId, not missionLevel, which CompleteMission has already raised. With 10 races,
	/// race 9 moves on to race 0.
	/// </summary>
	public void StartNextLevel()
	{
		// Wraps to the first race after the last.
		raceId++;
		if (raceId >= GameController.Instance.raceController.races.Length)
			raceId = 0;
		SetCurrentMissionId(raceId);		
		Initialize();
	}

	public enum MissionType
	{
		None,
		CrashCars,
		GetFinish
	}
}

/// <summary>
/// Base class that looks up its Rigidbody and Transform on first access and caches them. rb looks
/// again on each access while no Rigidbody exists. position, eulerAngles and rotation forward to
/// the cached transform.
/// </summary>
public class Mono3DBehaviour : MonoBehaviour
{
	private Rigidbody ch_rb;
	private Transform ch_trans;

	public Rigidbody rb
	{
		get
		{
			if (ch_rb == null)
				ch_rb = GetComponent<Rigidbody>();
			return ch_rb;
		}
	}

	public Transform trans
	{
		get
		{
			if (ch_trans == null)
				ch_trans = GetComponent<Transform>();
			return ch_trans;
		}
	}

	public Vector3 position
	{
		get
		{
			return trans.position;
		}
		set
		{
			trans.position = value;
		}
	}

	public Vector3 eulerAngles
	{
		get
		{
			return trans.eulerAngles;
		}
		set
		{
			trans.eulerAngles = value;
		}
	}

	public Quaternion rotation
	{
		get
		{
			return trans.rotation;
		}
		set
		{
			trans.rotation = value;
		}
	}
}

/// <summary>
/// Holds one track's child objects and the ordered sub-missions that MissionManager steps through.
/// </summary>
public class MultiMission : MonoBehaviour
{
	public GameObject BotStartPoints;

	public GameObject Track;

	public GameObject Checkpoints;

	public string description;

	public Mission[] multiMission;

	[ContextMenu("missionType")]
	private void printype()
	{
		Debug.Log(this.multiMission[0].missionType);
	}

	[ContextMenu("SwitchAll")]
	public void SwitchAll()
	{
		// Each object flips from its activeInHierarchy state, so an object under an inactive
		// parent is set active.
		BotStartPoints.SetActive(!BotStartPoints.activeInHierarchy);
		Track.SetActive(!Track.activeInHierarchy);
		Checkpoints.SetActive(!Checkpoints.activeInHierarchy);
	}

	[ContextMenu("FindAll")]
	public void FindAll()
	{
		try
		{
			BotStartPoints = transform.Find("BotStartPoints").gameObject;
		}
		catch
		{

		}

		try
		{
			Track = transform.Find("Track").gameObject;
		}
		catch
		{

		}

		try
		{
			Checkpoints = transform.Find("Checkpoints").gameObject;
		}
		catch
		{

		}
	}
}

/// <summary>
/// On a collision with an object on the Street layer, it makes that object a non-kinematic physics
/// body and pushes it with this body's velocity.
/// </summary>
public class ObjectsPhysicsAdd : MonoBehaviour
{
	private PlayerController player;
	private Rigidbody selfRigidbody;
	private Transform selfTransform;
	private Collider otherC;
	private Rigidbody newRigidbody;

	private float forceModificator = 1f;

	private int rewardForHuman = 3;
	private int rewardForCar = 8;

	private void Start()
	{
		player = GameController.Instance.player;
		selfRigidbody = GetComponent<Rigidbody>();
		selfTransform = GetComponent<Transform>();
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.contacts.Length > 0)
		{
			otherC = collision.contacts[0].otherCollider;
			if (otherC.gameObject.layer == LayerMask.NameToLayer("Street"))
			{
				// Moving the object to layer 0 means later hits no longer match Street, so each
				// object gets pushed once.
				otherC.gameObject.layer = 0;
				if (!otherC.gameObject.GetComponent<Rigidbody>())
				{ 
					// Objects without a Rigidbody get one with mass 30.
					newRigidbody = otherC.gameObject.AddComponent<Rigidbody>();
					newRigidbody.mass = 30f;
				}
				else
				{
					newRigidbody = otherC.gameObject.GetComponent<Rigidbody>();
				}
				newRigidbody.isKinematic = false;
				newRigidbody.AddForce(selfRigidbody.velocity * forceModificator);
			}
		}
		
	}
}

/// <summary>
/// Obstacle that stays kinematic until something knocks it loose through its trigger collider.
/// </summary>
public class ObstacleTrigger : MonoBehaviour
{
	private Rigidbody rigidbody;
	private Collider trigger;

	private void Awake()
	{
		// Uses the first trigger collider on the object, so the object needs one.
		rigidbody = GetComponent<Rigidbody>();
		Collider[] colliders = GetComponents<Collider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].isTrigger)
			{
				trigger = colliders[i];
				break;
			}
		}	
	}

	private void OnTriggerEnter(Collider other)
	{
		// When a car enters, the trigger turns off and the body becomes dynamic, so it reacts only
		// once.
		if (other.CompareTag("Player") || other.CompareTag("Enemy"))
		{
			trigger.enabled = false;
			rigidbody.isKinematic = false;
		}
		
		else if (other.CompareTag("Obstacle"))
		{
			// Another obstacle must have a Rigidbody. If that body is kinematic this object is
			// destroyed, otherwise this object becomes dynamic.
			if (other.GetComponent<Rigidbody>().isKinematic)
			{
				Destroy(gameObject);
			}
			else
			{
				rigidbody.isKinematic = false;
				trigger.enabled = false;
			}
		}
	}
}
