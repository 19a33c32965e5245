using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does, on a fresh data folder; the engine is one process-wide loop,
/// so tests run one at a time.
/// </summary>
public abstract class GameRun : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameRun()
    {
        Directory.CreateDirectory(dataPath);
        // The game's statics outlive a scene, as in the player; a fresh data folder starts them anew.
        MainMenuUIManager.lastMapId = 0;
        UIManager.dontNeedLogo = false;
    }

    /// <summary>Boots and steps until the UI scene has loaded.</summary>
    protected void Boot()
    {
        Scenes.Boot(dataPath);
        EngineLoop.Run(1);
    }

    /// <summary>Boots straight into the main menu with its top bar, as coming back from a level does.</summary>
    protected void BootToMainMenu()
    {
        UIManager.dontNeedLogo = true;
        try
        {
            Boot();
        }
        finally
        {
            UIManager.dontNeedLogo = false;
        }
    }

    /// <summary>
    /// From the main menu into a story level as its configure panel starts it, past this step of
    /// the first level's guide and without the day's in-game ad; the hero once it stands there.
    /// </summary>
    protected PlayerController StartLevel(int level, int guideStep = 6)
    {
        BootToMainMenu();
        UIManager.playerInfo.gameguidestep = guideStep;
        UIManager.playerInfo.playDailyAD = false;
        StMap stMap = LocalDataService.GetStMapById(level);
        UIManager.gameData.GameMode = PLAY_MODE_ENUM.Play_Mode_Story;
        UIManager.gameData.CurrentLevel = level;
        UIManager.gameData.BossId = stMap.bossID;
        UIManager.gameData.gameType = stMap.gameType;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Shooting2D");
        EngineLoop.Run(1f);
        return PlayerController.curPlayer;
    }

    /// <summary>The named active object's component, or null.</summary>
    protected static T Find<T>(string name) where T : Component
    {
        GameObject found = GameObject.Find(name);
        return found ? found.GetComponent<T>() : null;
    }

    /// <summary>The text of a screen's named label.</summary>
    protected static string Text(GameCtrlBase ctrl, string name)
    {
        return ((UILabel)ctrl[name].target).text;
    }

    /// <summary>Whether a screen's named element shows.</summary>
    protected static bool Shown(GameCtrlBase ctrl, string name)
    {
        return ctrl[name].target.gameObject.activeInHierarchy;
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
