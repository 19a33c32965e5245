/*
 * Boots the game and checks where it ends up: both pool clones exist, DataRecorder.macAddress
 * equals the device's unique identifier and is not empty, the UI scene is active, StartUp is gone
 * and no errors were logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameRun
{
    [Fact]
    public void BootKeepsThePoolsSetsTheAccountAndOpensTheUIScene()
    {
        Boot();

        Assert.NotNull(GameObject.Find("EnemyPool(Clone)"));
        Assert.NotNull(GameObject.Find("PlayerBulletPool(Clone)"));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, DataRecorder.macAddress);
        Assert.NotEmpty(DataRecorder.macAddress);
        Assert.Equal("UI", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("StartUp"));
        Assert.Empty(EngineLoop.Errors);
    }
}
