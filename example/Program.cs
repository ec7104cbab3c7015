/*
 * Main presses buttons and drives laps through Play, which runs frames after each action. It reads
 * the results by object path from the hierarchies Scenes builds, and from the game's singletons.
 * When the game quits, the quitting handler ends the process with exit code 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays the game once through and prints what the screens show: a mode and a level, the countdown,
/// every lap of the race, the place, the reward and the win screen, back to the menu, and quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // This handler is subscribed before anything loads, so a quit from any screen prints the
        // last line and exits the process.
        Application.quitting += () =>
        {
            Console.WriteLine("Quit: the run ends.");
            Environment.Exit(0);
        };
        Play.Open("Menu");
        Console.WriteLine("Menu: mode screen shown: " + Play.Shown("Canvas/ChooseGameMode") + ", gold: " + Play.Text("Canvas/GoldText"));
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        LevelsPopup levels = MenuController.Instance.levelsMenu;
        Console.WriteLine("Mode: " + PlayerData.Instance.CurrentGameMode + "; level list shown: " + Play.Shown("Canvas/LevelsPopup")
            + ", pages: " + levels.Blocks.Count + ", open levels: " + levels.lvl_buttons.FindAll(b => b.btn.interactable).Count + " of " + levels.lvl_buttons.Count);
        // With a highestLevel of 1 this picks lvl_buttons[0], the first level.
        LevelButton level = levels.lvl_buttons[PlayerData.Instance.highestLevel - 1];
        Console.WriteLine("Click on level " + level.txt.text);
        Play.Click(level.btn);
        Play.Frames(Play.FrameTime);

        string shown = null;
        // 90 single frames of 0.05 s give the countdown 4.5 s of game time. Each distinct text
        // prints once, and the first prints as soon as the label shows, since shown starts null.
        for (int i = 0; i < 90; i++)
        {
            if (Play.Shown("GameMenu/StartTimerText") && Play.Text("GameMenu/StartTimerText") != shown)
                Console.WriteLine("Countdown: " + (shown = Play.Text("GameMenu/StartTimerText")));
            Play.Frames(Play.FrameTime);
        }
        Console.WriteLine("Race on track " + GameController.Instance.missionManager.currentMission + ", " + Play.Text("GameMenu/LapText") + ", " + Play.Text("GameMenu/PlaceText")
            + ", player released: " + !GameController.Instance.player.playerRigidbody.isKinematic);
        Transform car = GameController.Instance.player.currentPlayerCarTransform;
        // There is no lap limit here: laps repeat until the race brings up the win or the lose
        // menu.
        while (!Play.Shown("GameMenu/WinMenu") && !Play.Shown("GameMenu/LoseMenu"))
        {
            Play.DriveLap(car);
            Console.WriteLine("Lap done: " + Play.Text("GameMenu/LapText") + ", " + Play.Text("GameMenu/PlaceText"));
        }
        Console.WriteLine("Win screen shown: " + Play.Shown("GameMenu/WinMenu") + ", reward: " + Play.Text("GameMenu/WinMenu/RewardText")
            + ", gold: " + PlayerData.Gold + ", next level: " + PlayerData.Instance.missionLevel);
        Play.Click("GameMenu/WinMenu/MenuButton");
        Console.WriteLine("Back at the menu: " + Play.Shown("Canvas/ChooseGameMode") + ", gold: " + Play.Text("Canvas/GoldText"));
        Play.Click("Canvas/ChooseGameMode/CareerButton");
        Play.Click("Canvas/LevelsPopup/QuitButton");
    }
}
