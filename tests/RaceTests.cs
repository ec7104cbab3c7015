/*
 * xUnit tests that play races through the menus and check the start countdown, the grid,
 * checkpoint, lap and place counting, finish rewards, loss messages, respawns, pause, restart,
 * next level, the camera switch, the dirt effect and dropping the cars on a slope. Each test
 * inherits TestGame, so it begins with cleared PlayerPrefs and a fresh PlayerData, usually enters
 * a race through StartRace, and then drives cars with Play helpers. The tests run one at a time,
 * because they share static game state such as GameController.Instance and Time.timeScale.
 */
using System.Collections.Generic;
using System.Linq;
using AppAdvisory.VSRATE;
using UnityEngine;
using Xunit;

public class RaceTests : TestGame
{
    /// <summary>
    /// Looks the checkpoint up again on every call, so after a restart or mission change it returns
    /// the child of the current mission, in hierarchy order.
    /// </summary>
    static Transform Checkpoint(int index) { return Game.missionManager.thisMission.checkpoints.GetChild(index); }

    [Fact]
    public void RaceStartsWithTheChosenCarTheBotsAndTheCountdown()
    {
        // The car is chosen before the menu opens, so the race spawns Car3, which is checked once
        // the countdown is over.
        PlayerData.Instance.ChooseCar(CarType.Car3);
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        Play.Click(MenuController.Instance.levelsMenu.lvl_buttons[0].btn);
        // The player's rigidbody stays kinematic through the countdown and is released after
        // START.
        Assert.True(Game.player.playerRigidbody.isKinematic);
        var countdown = new List<string>();
        // Samples the countdown text for 90 frames and records a value only when it differs from
        // the last one recorded, so the frames "3","3","2" record "3","2". Frames with the text
        // hidden are skipped rather than recorded as null.
        for (int i = 0; i < 90; i++)
        {
            string text = Play.Shown("GameMenu/StartTimerText") ? Play.Text("GameMenu/StartTimerText") : null;
            if (text != null && text != countdown.LastOrDefault()) countdown.Add(text);
            Play.Frames(Play.FrameTime);
        }
        Assert.Equal(new[] { "3", "2", "1", "START" }, countdown);
        Assert.False(Game.player.playerRigidbody.isKinematic);

        Assert.Equal(CarType.Car3, Car.GetComponent<CarManager>().myType);
        Assert.Equal("Player", Car.tag);
        Assert.Equal(5, Game.raceController.aiControllers.Length);
        Assert.All(Game.raceController.aiControllers, ai => Assert.Equal("Enemy", ai.tag));
        // Count(car => car) uses Unity's object-to-bool test, so only live entries count: 5 bots
        // plus the player make 6.
        Assert.Equal(6, Game.player.Cars.Count(car => car));
        Transform starts = Game.missionManager.thisMultiMission.BotStartPoints.transform;
        // Bots take start points 0–4 and the player takes point 5, each 1.8 units above its point.
        for (int i = 0; i < 5; i++)
            Assert.Equal(starts.GetChild(i).position + Vector3.up * 1.8f, Game.raceController.aiControllers[i].transform.position);
        Assert.Equal(starts.GetChild(5).position + Vector3.up * 1.8f, Car.position);
        Assert.Equal("LAP: 1/2", Play.Text("GameMenu/LapText"));
        Assert.Equal("PLACE: 1/6", Play.Text("GameMenu/PlaceText"));
    }

    [Fact]
    public void SingleRideRacesAloneAgainstTheTrackTime()
    {
        StartRace(GameMode.SingleRide, 21);
        Assert.Empty(Game.raceController.aiControllers);
        Assert.Single(Game.player.Cars, car => car);
        Assert.False(Play.Shown("GameMenu/PlaceText"));
        Assert.Equal("LAP: 1/3", Play.Text("GameMenu/LapText"));
        Assert.True(Play.Shown("GameMenu/SingleRideTimer/View"));
        // 3 laps of (180 + 5) s is 555 s, less the second since START.
        Assert.Equal("9:14", Play.Text("GameMenu/SingleRideTimer/View/Text"));
    }

    [Fact]
    public void CheckpointsLapsAndPlacesAreCounted()
    {
        StartRace(GameMode.Racing, 1);
        RaceController race = Game.raceController;
        Transform bot = race.aiControllers[0].transform;
        // Puts the bot one unit short of checkpoint 1 in −z, which should rank it ahead of the
        // player.
        bot.position = Checkpoint(1).position - Vector3.forward;
        Play.Frames(0.5f);
        Assert.Equal("PLACE: 2/6", Play.Text("GameMenu/PlaceText"));
        Play.DriveInto(Car, Checkpoint(1));
        // getPoints and laps are indexed with the player at 0 and the first bot at 1.
        Assert.Equal(1, race.getPoints[0]);
        Assert.Equal("PLACE: 1/6", Play.Text("GameMenu/PlaceText"));
        // Checkpoint 3 taken after skipping checkpoint 2 leaves the count at 1, so checkpoints
        // only count in order.
        Play.DriveInto(Car, Checkpoint(3));
        Assert.Equal(1, race.getPoints[0]);
        for (int i = 1; i <= 3; i++) Play.DriveInto(bot, Checkpoint(i));
        Assert.Equal(3, race.getPoints[1]);
        Assert.Equal("PLACE: 2/6", Play.Text("GameMenu/PlaceText"));
        // A completed lap sets laps[0] to 1, resets the checkpoint count to 0 and puts the player
        // first again, so laps outrank checkpoints.
        Play.DriveLap(Car);
        Assert.Equal(1, race.laps[0]);
        Assert.Equal(0, race.getPoints[0]);
        Assert.Equal("LAP: 2/2", Play.Text("GameMenu/LapText"));
        Assert.Equal("PLACE: 1/6", Play.Text("GameMenu/PlaceText"));
        // The bot takes the remaining checkpoints of its first lap and then a full lap, which
        // gives it two laps and puts it back ahead.
        for (int i = 4; i < Scenes.CheckpointCount; i++) Play.DriveInto(bot, Checkpoint(i));
        Play.DriveLap(bot);
        Assert.Equal(2, race.laps[1]);
        Assert.Equal("PLACE: 2/6", Play.Text("GameMenu/PlaceText"));
    }

    /// <summary>
    /// Level 2 with two bots finishing first leaves the player third: a win paying 170 gold and one
    /// rate prompt. Level 3 with three bots ahead leaves the player fourth: a loss with no gold and
    /// no level change. Single ride has no bots and wins without a prompt.
    /// </summary>
    [Theory]
    [InlineData(GameMode.Career, 2, 3, true, 170, 1)]
    [InlineData(GameMode.Career, 3, 2, false, 0, 0)]
    [InlineData(GameMode.SingleRide, 0, 2, true, 170, 0)]
    public void TheFinishPaysTheTopThreeAndEverySingleRide(GameMode mode, int botsAhead, int level, bool win, int reward, int ratePrompts)
    {
        StartRace(mode, level);
        // RateUsManager.asked is static and carries over between tests, so only its change is
        // compared.
        int asked = RateUsManager.asked;
        foreach (var ai in Game.raceController.aiControllers.Take(botsAhead))
        {
            // Each bot drives two laps and then takes checkpoint 1, so it finishes before the
            // player's own two laps.
            Play.DriveLap(ai.transform);
            Play.DriveLap(ai.transform);
            Play.DriveInto(ai.transform, Checkpoint(1));
        }
        Play.DriveLap(Car);
        Play.DriveLap(Car);
        Assert.Equal(win, Play.Shown("GameMenu/WinMenu"));
        Assert.Equal(!win, Play.Shown("GameMenu/LoseMenu"));
        Assert.Equal(reward, PlayerData.Gold);
        // StartRace sets highestLevel to the race's level, so a win raises both counters by
        // exactly one.
        Assert.Equal(win ? level + 1 : level, PlayerData.Instance.missionLevel);
        Assert.Equal(win ? level + 1 : level, PlayerData.Instance.highestLevel);
        Assert.Equal(ratePrompts, RateUsManager.asked - asked);
        if (win) Assert.Equal(reward.ToString(), Play.Text("GameMenu/WinMenu/RewardText"));
    }

    [Theory]
    [InlineData(GameMode.Career, "timer", "You have lost the track!")]
    [InlineData(GameMode.SingleRide, "single ride", "Time's up!")]
    [InlineData(GameMode.Career, "spectator", "You've hit a spectator!")]
    public void LosingShowsItsMessage(GameMode mode, string cause, string message)
    {
        StartRace(mode, 1);
        // The "timer" case uses InGameTimer and the other two cases use SingleRideTimer. The timer
        // is stopped first so that its running time cannot end the race. It is restarted with 1 s,
        // which expires within the 1.5 s waited, except in the spectator case, where the collision
        // must cause the loss.
        Timer timer = cause == "timer" ? Game.gameMenu.InGameTimer : Game.gameMenu.SingleRideTimer;
        timer.StopTimerForced();
        if (cause == "spectator")
            Play.DriveInto(Car, Play.Find("Spectators").transform);
        else
            timer.StartTimer(1, false);
        Play.Frames(1.5f);
        Assert.True(Play.Shown("GameMenu/LoseMenu"));
        Assert.Equal(message, Play.Text("GameMenu/LoseMenu/Message"));
        // A loss freezes the game with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WaterAndTheResetButtonPutTheCarBackAtTheLastCheckpoint()
    {
        StartRace(GameMode.Career, 1);
        Play.DriveInto(Car, Checkpoint(1));
        Play.DriveInto(Car, Play.Find("Water").transform);
        // The respawn puts the car one unit above the last checkpoint taken, facing the next one.
        // A dot product above 0.999 allows about 2.6°.
        Assert.Equal(Checkpoint(1).position + Vector3.up, Car.position);
        Assert.True(Vector3.Dot(Car.forward, (Checkpoint(2).position - Car.position).normalized) > 0.999f);
        // The car is moved far off the track so the reset button has to move it back to the same
        // respawn point.
        Car.position = new Vector3(500, 0, 500);
        Play.Click("GameMenu/ResetButton");
        Assert.Equal(Checkpoint(1).position + Vector3.up, Car.position);
    }

    [Fact]
    public void PauseAndResume()
    {
        StartRace(GameMode.Career, 1);
        Play.Click("GameMenu/PauseButton");
        Assert.True(Play.Shown("GameMenu/PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        Play.Click("GameMenu/PauseMenu/ResumeButton");
        Assert.False(Play.Shown("GameMenu/PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartPlaysTheMissionAgainAndAfterALossTheScene()
    {
        StartRace(GameMode.Career, 1);
        GameController scene = Game;
        MissionManager missions = Game.missionManager;
        Mission first = missions.thisMission;
        // The multi-mission list becomes the first mission followed by another mission, so
        // finishing two laps moves on to a second mission.
        missions.thisMultiMission.multiMission = new[] { first, missions.missions[1].multiMission[0] };
        Play.DriveLap(Car);
        Play.DriveLap(Car);
        Assert.NotSame(first, missions.thisMission);
        Play.Click("GameMenu/RestartButton");
        // Restarting after a finish replays the first mission in the same scene without adding a
        // second TimeEnd handler. Restarting after a loss reloads the scene, gives a new
        // GameController and sets timeScale back to 1.
        Assert.Same(scene, Game);
        Assert.Same(first, missions.thisMission);
        Assert.Single(Game.gameMenu.InGameTimer.TimeEnd.GetInvocationList());
        Assert.Equal("LAP: 1/2", Play.Text("GameMenu/LapText"));
        Assert.Equal("3", Play.Text("GameMenu/StartTimerText"));
        Play.Frames(4f);
        Play.DriveInto(Car, Play.Find("Spectators").transform);
        Play.Click("GameMenu/RestartButton");
        Assert.NotSame(scene, Game);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("3", Play.Text("GameMenu/StartTimerText"));
    }

    [Fact]
    public void NextLevelAndTheMenuButton()
    {
        StartRace(GameMode.Career, 1);
        GameController scene = Game;
        Play.DriveLap(Car);
        Play.DriveLap(Car);
        Play.Click("GameMenu/WinMenu/NextButton");
        Assert.NotSame(scene, Game);
        // The Next button loads a new scene whose current mission is the trackId of races[1].
        Assert.Equal(Game.raceController.races[1].trackId, Game.missionManager.currentMission);
        Assert.Equal(1f, Time.timeScale);
        // With missionLevel set to 40, the next-level handler returns to the mode menu instead of
        // loading a race.
        PlayerData.Instance.missionLevel = 40;
        Game.gameMenu.OnNextLevelButtonClick();
        Play.Frames(Play.FrameTime);
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));

        // After winning the last level and then the race that its Next button starts, the Next
        // button is hidden. The last level's button is still unlocked in the levels menu.
        StartRace(GameMode.Career, Scenes.LevelCount - 1);
        Finish();
        Play.Click("GameMenu/WinMenu/NextButton");
        Play.Frames(4f);
        Finish();
        Assert.False(Play.Shown("GameMenu/WinMenu/NextButton"));
        Play.Click("GameMenu/WinMenu/MenuButton");
        Assert.True(Play.Shown("Canvas/ChooseGameMode"));
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        Assert.True(MenuController.Instance.levelsMenu.lvl_buttons[Scenes.LevelCount - 1].btn.interactable);

        StartRace(GameMode.Career, 21);
        // Starting the next level from level 21 shows "LAP: 1/3".
        Game.missionManager.StartNextLevel();
        Assert.Equal("LAP: 1/3", Play.Text("GameMenu/LapText"));
    }

    [Fact]
    public void CameraButtonSwitchesBetweenChaseAndCockpit()
    {
        StartRace(GameMode.Career, 1);
        Transform camera = Camera.main.transform;
        RCCCarCamera chase = camera.GetComponent<RCCCarCamera>();
        Assert.Same(Car, chase.playerCar);
        // Cockpit view parents the camera to the car, disables the chase camera, shows the cabin,
        // hides the wheels but keeps the shadow, and gives the hands the player's controller. A
        // second click restores the CameraRig parent and a chase distance of 5.4.
        Play.Click("GameMenu/CameraButton");
        Assert.Same(Car, camera.parent);
        Assert.False(chase.enabled);
        Assert.True(Play.Shown("GameMenu/Cabina"));
        Assert.False(Play.Shown("Cars/" + Car.name + "/Visuals/Wheels"));
        Assert.True(Play.Shown("Cars/" + Car.name + "/Visuals/Shadow"));
        Assert.Same(Game.player.playerRCC, Play.Find("GameMenu/Cabina/Hands").GetComponent<hands>().rccCarControl);
        Play.Click("GameMenu/CameraButton");
        Assert.Equal("CameraRig", camera.parent.name);
        Assert.True(chase.enabled);
        Assert.Equal(5.4f, chase.distance);
        Assert.False(Play.Shown("GameMenu/Cabina"));
        Assert.True(Play.Shown("Cars/" + Car.name + "/Visuals/Wheels"));
    }

    [Fact]
    public void DirtFadesInAndOut()
    {
        StartRace(GameMode.Career, 1);
        ParticleSystem dirt = Car.Find("DrillParticles").GetComponent<ParticleSystem>();
        // After 3 s in dirt the overlay alpha is 0.50–0.52 and the particles play. Half a second
        // out, the particles stop and the alpha falls to 0.39–0.42, roughly 0.2 per second.
        Game.player.isInDirt = true;
        Play.Frames(3f);
        Assert.InRange(Game.gameMenu.DirtImage.color.a, 0.5f, 0.52f);
        Assert.True(dirt.isPlaying);
        Game.player.isInDirt = false;
        Play.Frames(0.5f);
        Assert.False(dirt.isPlaying);
        Assert.InRange(Game.gameMenu.DirtImage.color.a, 0.39f, 0.42f);
    }

    [Fact]
    public void DropCarSetsTheCarsDownAlongTheSlope()
    {
        StartRace(GameMode.Career, 3);
        float slope = 10f * Mathf.Deg2Rad;
        foreach (Transform car in Game.raceController.aiControllers.Select(ai => ai.transform).Concat(new[] { Car }))
        {
            // On level 3 the track rises 10° along z, so ground height is the centre height plus
            // (z − centre z)·tan 10°. For example, a car 10 units past the centre in z has ground
            // 1.76 units higher.
            float ground = Scenes.TrackCenter(2).y + (car.position.z - Scenes.TrackCenter(2).z) * (float)System.Math.Tan(slope);
            Assert.InRange(car.position.y - ground, 1.75f, 1.85f);
            // A car tilted 10° has cos 10° ≈ 0.985 between its up axis and world up. Its forward
            // axis must lie along (0, sin 10°, cos 10°).
            Assert.InRange(Vector3.Dot(car.rotation * Vector3.up, Vector3.up), 0.984f, 0.986f);
            Assert.True(Vector3.Dot(car.forward, new Vector3(0, (float)System.Math.Sin(slope), (float)System.Math.Cos(slope))) > 0.999f);
        }
    }
}
