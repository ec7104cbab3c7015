using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on fresh progress, and starts the program again.</summary>
public abstract class TestGame
{
    protected TestGame()
    {
        PlayerPrefs.DeleteAll();
        Restart();
        GMHZ_Show.IncentivizedAvailable = false;
    }

    /// <summary>A new run of the program: nothing in memory, progress read back from its file.</summary>
    protected static void Restart()
    {
        typeof(PlayerData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PlayerPrefs).GetField("keys", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Opens the menu, picks the mode and clicks the level, as the player does.</summary>
    protected static void StartRace(GameMode mode, int level)
    {
        PlayerData.Instance.CurrentGameMode = mode;
        PlayerData.Instance.highestLevel = level;
        Play.Open("Menu");
        Play.Click("Canvas/ChooseGameMode/" + mode + "Button");
        LevelsPopup levels = MenuController.Instance.levelsMenu;
        while (!levels.lvl_buttons[level - 1].gameObject.activeInHierarchy) Play.Click(levels.Forw);
        Play.Click(levels.lvl_buttons[level - 1].btn);
        Play.Frames(4f);
    }

    /// <summary>Laps until the race ends, the most that a race has.</summary>
    protected static void Finish()
    {
        for (int lap = 0; lap < 3 && !Play.Shown("GameMenu/WinMenu") && !Play.Shown("GameMenu/LoseMenu"); lap++) Play.DriveLap(Car);
    }

    protected static GameController Game { get { return GameController.Instance; } }
    protected static Transform Car { get { return Game.player.currentPlayerCarTransform; } }
}
