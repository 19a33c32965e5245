using UnityEngine;

/// <summary>
/// The scenes' root objects. Scenes are not files here: each builder makes the few roots its
/// scene needs (no level art), as the engine player would load them.
/// </summary>
public static class Scenes
{
    /// <summary>The scene the run begins with.</summary>
    public const string Start = "Start";

    public static void Install()
    {
        EngineLoop.Scenes[Start] = () =>
        {
            new GameObject("StartUp", typeof(StartUp));
            new GameObject("DataBaseUpdateManager", typeof(DataBaseUpdateManager));
        };
        EngineLoop.Scenes["UI"] = () =>
        {
            GameObject uiRoot = new GameObject("UI Root");
            uiRoot.layer = LayerMask.NameToLayer("UI");
            new GameObject("Popup Root").transform.SetParent(uiRoot.transform, false);
        };
    }

    /// <summary>A fresh run on this data folder, loading the start scene in the first frame.</summary>
    public static void Boot(string persistentDataPath)
    {
        EngineLoop.Reset(persistentDataPath);
        Install();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Start);
        EngineLoop.Step();
    }
}
