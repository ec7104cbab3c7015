using UnityEngine;
using UnityEngine.SceneManagement;

public static class Loading
{
    /// <summary>
    /// The race countdown waits on scaled time, so a scene loaded from a paused screen runs again.
    /// </summary>
    public static void LoadLevel(string scene)
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
    }
}
