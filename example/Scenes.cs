/*
 * Builds the Menu or the Game scene hierarchy in code each time Play's sceneLoaded hook calls
 * Build with the loaded scene's name. Root creates a top-level object switched off and records the
 * active state it should end with. Child, Label, Btn and Box hang pieces beneath it, and the Build
 * methods then wire component fields by hand. Build switches the roots on last, in the order they
 * were made. The static roots list belongs to the current Build call, so Root must only be called
 * from within one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the Menu and the Game scene as the editor would have saved them. Every
/// object stays asleep until all the fields are set, then the scene wakes as Unity loads it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// TrackCount sets how many MultiMission tracks exist and the cycle of the races' trackId.
    /// LevelCount sets both the menu's level count and the number of races. CheckpointCount equals
    /// the six corners each track is built with.
    /// </summary>
    public const int TrackCount = 3, CheckpointCount = 6, LevelCount = 39;
    /// <summary>
    /// Each pair holds a root object and the active state Build gives it at the end.
    /// </summary>
    static List<KeyValuePair<GameObject, bool>> roots;

    public static void Build(string scene)
    {
        // A fresh list per call keeps roots of a scene built earlier out of this call's activation
        // loop.
        roots = new List<KeyValuePair<GameObject, bool>>();
        // Any other scene name builds nothing and activates nothing.
        if (scene == "Menu") BuildMenu();
        if (scene == "Game") BuildGame();
        // Activation follows creation order: in the Menu, Main Camera wakes first, then
        // MenuController, then Canvas. The Prefabs root stays off because it was made with active
        // false.
        foreach (var root in roots) root.Key.SetActive(root.Value);
    }

    /// <summary>
    /// The object is switched off before any component is added, so components on it or its
    /// children neither Awake nor OnEnable until Build activates it.
    /// </summary>
    static GameObject Root(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(new KeyValuePair<GameObject, bool>(go, active));
        return go;
    }

    /// <summary>
    /// A child keeps its own active flag but stays inactive in the hierarchy while its root is off.
    /// SetParent with worldPositionStays false, followed by localPosition, places it relative to
    /// its parent, so it moves when the root is moved later.
    /// </summary>
    static GameObject Child(string name, GameObject parent, bool active = true, Vector3 position = default(Vector3), bool rect = false)
    {
        // With rect true the object is created with a RectTransform from the start, which the
        // levels grid needs because its transform is later cast to RectTransform.
        var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, bool active = true)
    {
        return Child(name, parent, active).AddComponent<Text>();
    }

    /// <summary>
    /// The Image added here becomes the button's targetGraphic. Without onClick no listener is
    /// added here, as for SpinButton or ChooseButton.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        var go = Child(name, parent, active);
        var button = go.AddComponent<Button>();
        button.targetGraphic = go.AddComponent<Image>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// isTrigger true gives the trigger volumes used by checkpoints, water, spectators and mission
    /// points. The default false gives solid boxes such as the ground and obstacle bodies.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// Builds eleven cars, Car1 to Car11, with myType cast from 0 to 10, so Car1 gets CarType.Car1.
    /// The Shop and the GarageMenu each get their own set.
    /// </summary>
    static CarManager[] MenuCars(GameObject parent)
    {
        return Enumerable.Range(0, 11).Select(i =>
        {
            var car = Child("Car" + (i + 1), parent).AddComponent<CarManager>();
            car.myType = (CarType)i;
            return car;
        }).ToArray();
    }

    static void BuildMenu()
    {
        var camera = Root("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var menu = Root("MenuController").AddComponent<MenuController>();
        var canvas = Root("Canvas");
        // GoldText sits directly under Canvas and is read by path as Canvas/GoldText.
        Label("GoldText", canvas).gameObject.AddComponent<OnGoldChange>();

        var topGO = Child("TopMenu", canvas, false);
        var top = topGO.AddComponent<TopMenu>();
        topGO.AddComponent<Popup>();
        // The lambdas of the top menu and the garage button capture this variable, not its value.
        // Once the Shop is assigned further down, their clicks reach it.
        Shop shop = null;
        top.UpgradeButton = Btn("UpgradeButton", topGO, () => shop.ShowUpgarades()).gameObject;
        top.ShopButton = Btn("ShopButton", topGO, () => shop.ShowShop()).gameObject;
        top.SpinButton = Btn("SpinButton", topGO).gameObject;
        top.EarnButton = Btn("EarnButton", topGO).gameObject;
        Btn("HomeButton", topGO, top.OnHomeButtonClick);

        var modesGO = Child("ChooseGameMode", canvas, false);
        var modes = modesGO.AddComponent<ChooseGameMode>();
        modesGO.AddComponent<Popup>();
        // Makes one button per GameMode member, named like CareerButton. Each foreach iteration
        // has its own mode variable, so every button passes its own mode as an int.
        foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
            Btn(mode + "Button", modesGO, () => menu.OnGameModeButtonClick((int)mode));
        // GarageButton leaves the mode screen for the shop.
        Btn("GarageButton", modesGO, () => { modes.Close(); shop.Show(); });

        var levelsGO = Child("LevelsPopup", canvas, false);
        var levels = levelsGO.AddComponent<LevelsPopup>();
        levelsGO.AddComponent<Popup>();
        // The cast works because rect true gave Levels a RectTransform.
        levels.Levels = (RectTransform)Child("Levels", levelsGO, true, default(Vector3), true).transform;
        levels.Levels.gameObject.AddComponent<GridLayoutGroup>();
        // Prefabs stays inactive, so the LevelsBlock and LevelButton templates beneath it never
        // wake on their own. LevelsPopup holds them as PrefabBlock and PrefabBtn.
        var prefabs = Root("Prefabs", false);
        levels.PrefabBlock = Child("LevelsBlock", prefabs, true, default(Vector3), true).AddComponent<GridLayoutGroup>();
        var levelGO = Child("LevelButton", prefabs);
        levels.PrefabBtn = levelGO.AddComponent<LevelButton>();
        levels.PrefabBtn.btn = levelGO.AddComponent<Button>();
        levels.PrefabBtn.img = levelGO.AddComponent<Image>();
        levels.PrefabBtn.btn.targetGraphic = levels.PrefabBtn.img;
        levels.PrefabBtn.txt = Label("Label", levelGO);
        levels.PrefabBtn.opened = new Sprite { name = "opened" };
        levels.PrefabBtn.closed = new Sprite { name = "closed" };
        levels.Forw = Btn("Forw", levelsGO, () => levels.Swipe(1));
        levels.Prew = Btn("Prew", levelsGO, () => levels.Swipe(-1));
        // At 15 per group, 39 levels fill two groups of 15 and a third of 9.
        levels.CountInGroup = 15;
        levels.CountLevels = LevelCount;
        Btn("ClearButton", levelsGO, levels.ClearData);
        // QuitButton is the last button Program clicks.
        Btn("QuitButton", levelsGO, levels.Quit);

        var shopGO = Child("Shop", canvas, false);
        shop = shopGO.AddComponent<Shop>();
        shopGO.AddComponent<Popup>();
        var cars = Child("Cars", shopGO);
        // The shop's cars go under Cars, whose transform becomes CarsParent.
        MenuCars(cars);
        shop.CarsParent = cars.transform;
        var garageUI = Child("GarageUI", shopGO);
        Btn("LeftArrow", garageUI, () => shop.Swipe(-1));
        Btn("RightArrow", garageUI, () => shop.Swipe(1));
        // GoButton closes the shop and the top menu and returns to the mode screen.
        shop.GoButton = Btn("GoButton", garageUI, () => { shop.Close(); top.Close(); modes.Show(); });
        shop.ChooseButton = Btn("ChooseButton", garageUI);
        var price = Child("Price", shop.ChooseButton.gameObject);
        price.AddComponent<Image>();
        Child("Icon", price).AddComponent<Image>();
        Label("Value", price);
        Child("Chosen", shop.ChooseButton.gameObject);
        var upgradeUI = Child("UpgradeUI", shopGO, false);
        // Makes one UpgradeParameter per Upgrade member, named after it. Each has a Value label
        // and an UpgradeButton holding a Price group and an Increment label preset to +50.
        shop.Upgrades = Enum.GetValues(typeof(Upgrade)).Cast<Upgrade>().Select(upgrade =>
        {
            var go = Child(upgrade + "Upgrade", upgradeUI);
            var parameter = go.AddComponent<UpgradeParameter>();
            parameter.upgrade = upgrade;
            parameter.value = Label("Value", go);
            parameter.UpgradeButton = Btn("UpgradeButton", go);
            var priceGroup = Child("Price", parameter.UpgradeButton.gameObject);
            Child("Icon", priceGroup).AddComponent<Image>();
            parameter.Price = Label("Value", priceGroup);
            parameter.incremetValue = Label("Increment", parameter.UpgradeButton.gameObject);
            parameter.incremetValue.text = "+50";
            return parameter;
        }).ToArray();
        shop.GarageUIObjects = new List<GameObject> { garageUI };
        shop.UpgradeUIObjects = new List<GameObject> { upgradeUI };
        var panelGO = Child("UpgradePanel", upgradeUI);
        var panel = panelGO.AddComponent<UpgradePanel>();
        // Ten pips, Stage1 to Stage10, each with an On child that starts inactive.
        panel.offStages = Enumerable.Range(1, 10).Select(n =>
        {
            var pip = Child("Stage" + n, panelGO);
            Child("On", pip, false);
            return pip;
        }).ToArray();
        panel.stageText = Label("StageText", panelGO);
        panel.costText = Label("CostText", panelGO);

        var garageGO = Child("GarageMenu", canvas, false);
        var garage = garageGO.AddComponent<GarageMenu>();
        // GarageMenu gets a second, separate set of eleven cars under GarageCars.
        garage.shopObjects = MenuCars(Child("GarageCars", garageGO));
        garage.engineText = Label("EngineText", garageGO);
        garage.breakText = Label("BreakText", garageGO);
        garage.tireText = Label("TireText", garageGO);
        garage.bodyText = Label("BodyText", garageGO);
        garage.suspensionText = Label("SuspensionText", garageGO);
        garage.turbineText = Label("TurbineText", garageGO);
        garage.engineSlider = Child("EngineSlider", garageGO).AddComponent<Slider>();
        garage.breakSlider = Child("BreakSlider", garageGO).AddComponent<Slider>();
        garage.tireSlider = Child("TireSlider", garageGO).AddComponent<Slider>();
        garage.bodySlider = Child("BodySlider", garageGO).AddComponent<Slider>();
        garage.suspensionSlider = Child("SuspensionSlider", garageGO).AddComponent<Slider>();
        garage.turbineSlider = Child("TurbineSlider", garageGO).AddComponent<Slider>();
        garage.leftButton = Btn("LeftButton", garageGO, garage.MoveToLeft);
        garage.rightButton = Btn("RightButton", garageGO, garage.MoveToRight);
        garage.goldText = Label("GoldText", garageGO);
        // This is a second OnGoldChange, on the garage's own gold label.
        garage.goldText.gameObject.AddComponent<OnGoldChange>();
        garage.startButton = Btn("StartButton", garageGO);
        garage.UpgradeButton = Btn("UpgradeButton", garageGO);
        garage.buyButton = Btn("BuyButton", garageGO, garage.OnBuyButtonClick);
        Label("Cost", garage.buyButton.gameObject);

        // UpgradesMenu is an empty object that is handed to the StateSwitcher and nothing else
        // here.
        var upgradesGO = Child("UpgradesMenu", canvas, false);
        var steeringGO = Child("ChooseSteering", canvas, false);
        var steering = steeringGO.AddComponent<ChooseSteering>();
        // Two images, in the order Tilt, Arrows.
        steering.steeringsSelectedImages = new[] { Child("Tilt", steeringGO).AddComponent<Image>(), Child("Arrows", steeringGO).AddComponent<Image>() };
        steering.selectImage = new Sprite { name = "select" };
        steering.notSelectImage = new Sprite { name = "notSelect" };
        var switcher = Child("StateSwitcher", canvas).AddComponent<StateSwitcher>();
        switcher.SocialButtonsGO = Child("SocialButtons", canvas);
        switcher.StartMenuGO = modesGO;
        switcher.LevelsMenuGO = levelsGO;
        switcher.GarageMenuGO = garageGO;
        switcher.UpgradesMenuGO = upgradesGO;
        switcher.ScreenChooseSteeringGO = steeringGO;
        switcher.topMenu = top;
        var tutorialGO = Child("Tutorial", canvas);
        var tutorial = tutorialGO.AddComponent<Tutorial>();
        // TutorialPanel starts inactive, and its CloseButton calls the Tutorial's close handler.
        tutorial.TutorialPanel = Child("TutorialPanel", tutorialGO, false);
        Btn("CloseButton", tutorial.TutorialPanel, tutorial.OnCloseButtonClick);

        // MenuController's fields are set last. Its Start reads them, and Start runs after Build
        // has activated the roots.
        menu.topMenu = top;
        menu.levelsMenu = levels;
        menu.chooseGameModeMenu = modes;
        menu.shopMenu = shop;
    }

    /// <summary>Track 2 lies on a hill that slopes up by 10 degrees along +z.</summary>
    public static Vector3 TrackCenter(int track)
    {
        // Track 0 sits at the origin, track 1 at (300, 0, 0) and track 2 at (0, 50, 600).
        return track == 2 ? new Vector3(0, 50, 600) : new Vector3(track * 300, 0, 0);
    }

    static void BuildGame()
    {
        // The rig's camera carries RCCCarCamera, with CameraSmothRotation and RCCCameraOrbit added
        // switched off.
        var rig = Root("CameraRig");
        var cameraGO = Child("Main Camera", rig);
        cameraGO.tag = "MainCamera";
        cameraGO.AddComponent<Camera>();
        cameraGO.AddComponent<RCCCarCamera>();
        cameraGO.AddComponent<CameraSmothRotation>().enabled = false;
        cameraGO.AddComponent<RCCCameraOrbit>().enabled = false;

        // GameController's fields are wired at the end of this method, and its Start then runs the
        // Init calls on them.
        var game = Root("GameController").AddComponent<GameController>();
        var ground = Root("Ground");
        ground.layer = LayerMask.NameToLayer("Terrain");
        // A 2000 by 2000 slab, 1 thick and centred at y -0.5, so its top face lies at y 0.
        Box(ground, new Vector3(2000, 1, 2000)).center = new Vector3(0, -0.5f, 0);
        var hill = Root("Hill");
        hill.layer = ground.layer;
        hill.transform.position = TrackCenter(2);
        hill.transform.rotation = Quaternion.Euler(-10, 0, 0);
        // The box hangs 10 below the hill's origin and is 20 thick, so its top face passes through
        // TrackCenter(2) and tilts with the hill.
        Box(hill, new Vector3(400, 20, 400)).center = new Vector3(0, -10, 0);
        Root("Waypoints").AddComponent<RCCAIWaypointsContainer>();

        var player = Root("Player").AddComponent<PlayerController>();
        var carsGO = Root("Cars");
        player.Cars = Enumerable.Range(0, 11).Select(i => GameCar(carsGO, i)).ToList();

        var race = Root("RaceController").AddComponent<RaceController>();
        race.MaxCountBots = 5;
        // Race i uses track i % 3 and 2 + i / 20 laps in integer division. Races 0 to 19 get 2
        // laps and races 20 to 38 get 3; race 22, for example, is on track 1 with 3 laps.
        race.races = Enumerable.Range(0, LevelCount).Select(i => new Race { trackId = i % TrackCount, lapCount = 2 + i / 20 }).ToArray();

        var missionGO = Root("MissionManager");
        var missions = missionGO.AddComponent<MissionManager>();
        missions.taskController = missionGO.AddComponent<TaskController>();
        // Track builds one MultiMission for each of the indexes 0, 1 and 2.
        missions.missions = Enumerable.Range(0, TrackCount).Select(Track).ToArray();
        var points = Root("MissionPoints");
        missions.GetMissionPointsContainer = points;
        missions.randomizerIds = points.AddComponent<RandomizeMissionIds>();
        // Places one mission point under MissionPoints and another under DoneMissionPoints, 50
        // units further along -x.
        MissionPoint(points, new Vector3(-100, 0, -100));
        var done = Root("DoneMissionPoints");
        done.AddComponent<SuccesMissionIds>();
        MissionPoint(done, new Vector3(-150, 0, -100));

        var water = Root("Water");
        water.layer = LayerMask.NameToLayer("Water");
        water.transform.position = new Vector3(-100, -1, 100);
        // A 50 by 2 by 50 trigger volume on the Water layer, with a LoseTrigger beside it.
        Box(water, new Vector3(50, 2, 50), true);
        water.AddComponent<LoseTrigger>();
        var spectators = Root("Spectators");
        spectators.transform.position = new Vector3(60, 0, 0);
        Box(spectators, new Vector3(2, 2, 20), true);
        spectators.AddComponent<Spectators>();
        var obstacles = Root("Obstacles");
        obstacles.AddComponent<ResetObstacles>();
        foreach (var name in new[] { "Barrel", "Cone" })
        {
            // The Barrel goes at x 20 and the Cone at x 24, both half a unit up at z -20.
            var obstacle = Child(name, obstacles, true, new Vector3(name == "Barrel" ? 20 : 24, 0.5f, -20));
            obstacle.layer = LayerMask.NameToLayer("Street");
            obstacle.tag = "Obstacle";
            // Kinematic bodies are not moved by physics forces. Each obstacle gets a solid unit
            // box and a larger 1.5 trigger box around it.
            obstacle.AddComponent<Rigidbody>().isKinematic = true;
            Box(obstacle, Vector3.one);
            Box(obstacle, Vector3.one * 1.5f, true);
            obstacle.AddComponent<ObstacleTrigger>();
        }
        var sounder = Root("Sounder").AddComponent<Sounder>();
        // Loads every AudioClip under a Resources folder named Sounds, giving an empty list if
        // none are found.
        sounder.AudioClipsLibrary = Resources.LoadAll<AudioClip>("Sounds").ToList();
        var textManagerGO = Root("TextManager");
        var textManager = textManagerGO.AddComponent<TextManager>();
        var textPanel = Child("TextPanel", textManagerGO, false);
        Label("Message", textPanel);
        // textObject is a private instance field, so reflection sets it. GetField must find that
        // name, or SetValue is called on null and throws.
        typeof(TextManager).GetField("textObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(textManager, textPanel);

        game.player = player;
        game.missionManager = missions;
        game.raceController = race;
        // GameMenu builds the HUD root and returns its controller.
        game.gameMenu = GameMenu();
    }

    static CarManager GameCar(GameObject parent, int index)
    {
        // Each car starts inactive under Cars, with myType taken from the index as in MenuCars.
        var go = Child("Car" + (index + 1), parent, false);
        var car = go.AddComponent<CarManager>();
        car.myType = (CarType)index;
        car.RCC = go.AddComponent<RCCCarControllerV2>();
        // Torque and brake grow with the index: Car1 gets 1500 and 250, and Car11 gets 2500 and
        // 350.
        car.RCC.engineTorque = 1500 + 100 * index;
        car.RCC.brake = 250 + 10 * index;
        car.RCC.steerHelper = 1;
        go.AddComponent<Rigidbody>().mass = 300;
        // A 1 by 1.5 by 2 box raised by 0.75, so its bottom sits at the car's origin.
        Box(go, new Vector3(1, 1.5f, 2)).center = new Vector3(0, 0.75f, 0);
        car.RCCCameara = go.AddComponent<RCCCarCameraConfig>();
        car.RCCCameara.enabled = false;
        go.AddComponent<kostilBody>().SelfRigidbody = car.rb;
        go.AddComponent<ObjectsPhysicsAdd>();

        var body = Child("Body", go);
        var bodyRenderer = body.AddComponent<MeshRenderer>();
        // These bounds are centred 0.6 up with a height of 1.2, so they span y 0 to 1.2.
        bodyRenderer.localBounds = new Bounds(new Vector3(0, 0.6f, 0), new Vector3(1.2f, 1.2f, 2.2f));
        body.AddComponent<MeshFilter>();
        var atv = go.AddComponent<RandomATV>();
        atv.renderers = new[] { bodyRenderer };
        // The randomisers get two named choices each: two frame meshes and two materials for the
        // body, and two suits for the rider.
        atv.meshs = new[] { new ListMeshs { meshs = new[] { new Mesh { name = "Frame A" }, new Mesh { name = "Frame B" } } } };
        atv.materials = new[] { new ListMaterials { materials = new[] { new Material { name = "Red" }, new Material { name = "Blue" } } } };
        var hero = Child("Moto Hero", go);
        var heroRenderer = hero.AddComponent<SkinnedMeshRenderer>();
        heroRenderer.localBounds = new Bounds(new Vector3(0, 1.4f, 0), new Vector3(0.6f, 1f, 0.6f));
        var randomHero = hero.AddComponent<RandomMotoHero>();
        randomHero.renderers = new[] { heroRenderer };
        randomHero.materials = new[] { new Material { name = "Suit A" }, new Material { name = "Suit B" } };
        Child("DrillParticles", go).AddComponent<ParticleSystem>();
        var visuals = Child("Visuals", go);
        // Visuals holds three empty children: Wheels, Fenders and Shadow.
        foreach (var name in new[] { "Wheels", "Fenders", "Shadow" }) Child(name, visuals);
        return car;
    }

    static MultiMission Track(int index)
    {
        // Children are laid out in local coordinates first, and the root is moved to this centre
        // afterwards.
        Vector3 center = TrackCenter(index);
        var go = Root("Track" + index);
        var track = go.AddComponent<MultiMission>();
        var starts = Child("BotStartPoints", go);
        // Six start points 4 apart at z -40, with x from -10 to 10; that is one more than
        // MaxCountBots.
        for (int i = 0; i < 6; i++) Child("StartPoint" + i, starts, true, new Vector3((i - 2.5f) * 4, 0, -40));
        Child("Track", go);
        var checkpoints = Child("Checkpoints", go);
        // Six corners around the origin. The first, at z -35, becomes checkpoint 0, the start
        // line, just ahead of the start points.
        var corners = new[] { new Vector3(0, 0, -35), new Vector3(40, 0, -20), new Vector3(40, 0, 20), new Vector3(0, 0, 40), new Vector3(-40, 0, 20), new Vector3(-40, 0, -20) };
        foreach (var corner in corners)
        {
            var checkpoint = Child("Checkpoint", checkpoints, true, corner);
            Box(checkpoint, new Vector3(12, 4, 2), true);
            checkpoint.AddComponent<Checkpoint>();
        }
        // SetIds runs after all six checkpoints exist.
        checkpoints.AddComponent<SetCheckpointsIds>().SetIds();
        // The finish banner stands 3 up over the first checkpoint and starts inactive; the mission
        // lists it in objectsToActivateFinish.
        var finish = Child("FinishBanner", go, false, new Vector3(0, 3, -35));
        // Moving the root carries all its children: on track 1, StartPoint0 ends up at (290, 0,
        // -40).
        go.transform.position = center;
        // FindAll runs after the move, on the placed track.
        track.FindAll();
        track.description = "Track " + index;
        track.multiMission = new[]
        {
            new Mission
            {
                // The mission starts at StartPoint5, x 10. Key lap is what TaskController passes
                // to MissionManager.OnActionDone for each finished player lap. The other object
                // lists are empty arrays, not null.
                missionType = MissionManager.MissionType.GetFinish,
                positionStart = starts.transform.GetChild(5),
                checkpoints = checkpoints.transform,
                key = "lap",
                isNeedTimer = true,
                timerDuration = 900,
                objectsToActivate = new GameObject[0],
                objectsToDeactivateStart = new GameObject[0],
                objectsToActivateFinish = new[] { finish },
                objectsToDeactivate = new GameObject[0],
            }
        };
        return track;
    }

    static void MissionPoint(GameObject parent, Vector3 position)
    {
        // A 4-unit trigger cube with GetMissionPoint, plus a MapIcon child for the map.
        var point = Child("MissionPoint", parent, true, position);
        Box(point, new Vector3(4, 4, 4), true);
        point.AddComponent<GetMissionPoint>();
        Child("MapIcon", point).AddComponent<GetMissionPointAtMap>();
    }

    static GameMenuController GameMenu()
    {
        // The HUD root is named GameMenu, the first segment of the paths Program reads, such as
        // GameMenu/LapText.
        var hud = Root("GameMenu");
        var menu = hud.AddComponent<GameMenuController>();
        Btn("PauseButton", hud, menu.OnPauseButtonClick);
        Btn("CameraButton", hud, menu.OnCameraButtonClick);
        menu.ResetPlayerButtonGO = Btn("ResetButton", hud).gameObject;
        menu.RestartButton = Btn("RestartButton", hud);
        // StartTimerText starts inactive, and Program waits for it to show before reading the
        // countdown.
        menu.StartTimerText = Label("StartTimerText", hud, false);
        menu.InGameTimer = GameTimer(hud, "InGameTimer");
        menu.SingleRideTimer = GameTimer(hud, "SingleRideTimer");
        menu.InGamePointMessageGO = Label("PointMessage", hud, false).gameObject;
        menu.PlaceText = Label("PlaceText", hud);
        menu.LapText = Label("LapText", hud);
        menu.DirtImage = Child("DirtImage", hud).AddComponent<Image>();
        // Alpha 0 makes the dirt overlay fully transparent to begin with.
        menu.DirtImage.color = new Color(1, 1, 1, 0);

        // The pause, win and lose menus all start inactive, and each has a MenuButton bound to
        // OnMenuButtonInPauseClick.
        menu.PauseMenu = Child("PauseMenu", hud, false);
        Btn("ResumeButton", menu.PauseMenu, menu.OnPauseButtonClick);
        Btn("MenuButton", menu.PauseMenu, menu.OnMenuButtonInPauseClick);
        menu.WinMenu = Child("WinMenu", hud, false);
        // RewardText becomes GoldTextAtWinMenu, and Program reads the reward from it.
        menu.GoldTextAtWinMenu = Label("RewardText", menu.WinMenu);
        menu.NextMission = Btn("NextButton", menu.WinMenu, menu.OnNextLevelButtonClick).gameObject;
        Btn("MenuButton", menu.WinMenu, menu.OnMenuButtonInPauseClick);
        menu.LoseMenu = Child("LoseMenu", hud, false);
        Label("Message", menu.LoseMenu);
        Btn("RestartButton", menu.LoseMenu, menu.OnRestarMissionButtonClick);
        Btn("MenuButton", menu.LoseMenu, menu.OnMenuButtonInPauseClick);

        var cabina = Child("Cabina", hud, false);
        var fields = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        // cabinaGO and hands are private instance fields, set by reflection like textObject.
        typeof(GameMenuController).GetField("cabinaGO", fields).SetValue(menu, cabina);
        typeof(GameMenuController).GetField("hands", fields).SetValue(menu, Child("Hands", cabina).AddComponent<hands>());
        return menu;
    }

    static Timer GameTimer(GameObject hud, string name)
    {
        // Each timer shows its Text through a View child that starts inactive.
        var timer = Child(name, hud).AddComponent<Timer>();
        timer.TimerGO = Child("View", timer.gameObject, false);
        timer.timerText = Label("Text", timer.TimerGO);
        return timer;
    }
}
