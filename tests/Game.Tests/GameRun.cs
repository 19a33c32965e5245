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

    public virtual void Dispose()
    {
        EngineLoop.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
