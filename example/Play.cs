using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the player and the physics engine deliver: frames, clicks on buttons that can be clicked,
/// and the player's car driving into a trigger.
/// </summary>
public static class Play
{
    public const float FrameTime = 0.05f;
    static bool hooked;

    /// <summary>Starts the game on a scene, as the player opens the app.</summary>
    public static void Open(string scene)
    {
        if (!hooked) SceneManager.sceneLoaded += (loaded, mode) => Scenes.Build(loaded.name);
        hooked = true;
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
        Frames(0.1f);
    }

    public static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) EngineLoop.RunFrame(FrameTime);
    }

    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        var root = UnityEngine.Object.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>().First(t => t.parent == null && t.name == parts[0]);
        return parts.Length == 1 ? root.gameObject : root.Find(parts[1]).gameObject;
    }

    public static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    public static bool Shown(string path) { return Find(path).activeInHierarchy; }

    /// <summary>A click reaches only a button that is shown and on.</summary>
    public static bool Click(Button button)
    {
        if (!button.gameObject.activeInHierarchy || !button.interactable) return false;
        button.onClick.Invoke();
        Frames(FrameTime);
        return true;
    }

    public static bool Click(string path) { return Click(Find(path).GetComponent<Button>()); }

    /// <summary>The car drives into the trigger: it stands there and the trigger gets its collider.</summary>
    public static void DriveInto(Transform car, Transform trigger)
    {
        car.position = trigger.position;
        trigger.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Frames(0.5f);
    }

    /// <summary>Once round the race's track: every checkpoint after the start line, in order.</summary>
    public static void DriveLap(Transform car)
    {
        Transform checkpoints = GameController.Instance.missionManager.thisMission.checkpoints;
        for (int i = 1; i < checkpoints.childCount; i++) DriveInto(car, checkpoints.GetChild(i));
    }
}
