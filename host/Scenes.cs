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
            new GameObject("ADManager", typeof(ADManager));
            new GameObject("Exit", typeof(Exit));
        };
        EngineLoop.Scenes["UI"] = () =>
        {
            UIRoot();
            GameObject map3D = new GameObject("3DMap");
            GameObject camera = new GameObject("Camera", typeof(Camera));
            camera.transform.SetParent(map3D.transform, false);
            camera.tag = "MainCamera";
            camera.GetComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
            GameObject manager = new GameObject("UIManager", typeof(UIManager));
            manager.GetComponent<UIManager>().Map3D = map3D;
        };
        EngineLoop.Scenes["Shooting2D"] = () =>
        {
            UIRoot();
            Object.Instantiate(Resources.Load<GameObject>("New/Level/CameraRoot")).name = "CameraRoot";
            new GameObject("LevelManager", typeof(BuffManager), typeof(FontCreate), typeof(LevelManager));
        };
        EngineLoop.Scenes["Loading"] = () =>
        {
            UIRoot();
            new GameObject("Loading", typeof(Loading));
        };
        EngineLoop.Scenes["MiniGame"] = () =>
        {
            UIRoot();
            GameObject cameraRoot = new GameObject("CameraRoot");
            GameObject camera = new GameObject("MainCamera", typeof(Camera));
            camera.transform.SetParent(cameraRoot.transform, false);
            camera.transform.localPosition = new Vector3(0, 3, -14);
            camera.tag = "MainCamera";
            camera.GetComponent<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("UI"));
            new GameObject("MiniGameManager", typeof(MiniGameManager));
        };
    }

    /// <summary>
    /// "UI Root" (one unit a pixel of a 720-high screen) with its UI camera, "Popup Root" and the
    /// UI pool.
    /// </summary>
    public static GameObject UIRoot()
    {
        int ui = LayerMask.NameToLayer("UI");
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.layer = ui;
        uiRoot.transform.localScale = Vector3.one * (2f / Screen.height);
        GameObject camera = new GameObject("Camera", typeof(Camera), typeof(UICamera));
        camera.layer = ui;
        camera.transform.SetParent(uiRoot.transform, false);
        camera.transform.localPosition = new Vector3(0, 0, -1000);
        Camera uiCamera = camera.GetComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1;
        uiCamera.cullingMask = 1 << ui;
        uiCamera.depth = 1;
        GameObject popupRoot = new GameObject("Popup Root");
        popupRoot.layer = ui;
        popupRoot.transform.SetParent(uiRoot.transform, false);
        NGUITools.AddChild(uiRoot, Resources.Load<GameObject>("UIPool")).name = "UIPool";
        return uiRoot;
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
