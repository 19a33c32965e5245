/*
 * Checks ResourceManager's four load forms against Resources.Load on the same path. Sync and async
 * loads either return the asset or hand it, or an instantiated copy, to a callback that runs
 * later, on coroutines advanced by EngineLoop. A path whose delayed callback is under test must
 * not be cached already, so each such test uses its own path.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// ResourceManager's loads through the JSON views, the callback forms on CtripManager's coroutines.
/// Its cache lives as long as the process, so each load that must wait uses a path no other test loads.
/// </summary>
public class ResourceManagerTests : GameRun
{
    [Fact]
    public void LoadSyncGivesTheViewAtOnceOrToACallbackTwoFramesLater()
    {
        Boot();
        Object loaded = null;

        // With no callback, the load returns the very object that Resources.Load gives.
        Assert.Same(Resources.Load("UIPool"), ResourceManager.ShareInstance.LoadSync("UIPool"));
        // With a callback, the asset arrives after the second frame and not after the first.
        ResourceManager.ShareInstance.LoadSync("UIPrefabs/Common/RewardItem", o => loaded = o);
        EngineLoop.Step();
        Assert.Null(loaded);
        EngineLoop.Step();
        Assert.Same(Resources.Load("UIPrefabs/Common/RewardItem"), loaded);
    }

    [Fact]
    public void LoadAsyncReportsProgressThenGivesTheViewAndACachedOneAtOnce()
    {
        Boot();
        var progress = new List<float>();
        Object loaded = null, again = null;

        // Progress is reported as 0 first and 0.5 last; a second load of the now cached path calls
        // back before LoadAsync returns.
        ResourceManager.ShareInstance.LoadAsync("EnemyPool", o => loaded = o, progress.Add);
        EngineLoop.Run(0.1f);
        Assert.Equal(0f, progress[0]);
        Assert.Equal(0.5f, progress[progress.Count - 1]);
        Assert.Same(Resources.Load("EnemyPool"), loaded);
        ResourceManager.ShareInstance.LoadAsync("EnemyPool", o => again = o);
        Assert.Same(loaded, again);
    }

    [Fact]
    public void LoadSyncAndInstantiateGivesACopyInTheSceneAndSkipsAMissingView()
    {
        Boot();
        Object copy = null;
        bool missingCalled = false;

        GameObject label = (GameObject)ResourceManager.ShareInstance.LoadSyncAndInstantiate("UIPrefabs/Map/0");
        ResourceManager.ShareInstance.LoadSyncAndInstantiate("UIPrefabs/Map/1", o => copy = o);
        // A missing path returns null and never calls its callback.
        ResourceManager.ShareInstance.LoadSyncAndInstantiate("UIPrefabs/NoSuchView", o => missingCalled = true);
        EngineLoop.Run(0.1f);

        Assert.Equal("0(Clone)", label.name);
        Assert.NotNull(label.GetComponent<MeshRenderer>());
        Assert.True(label.activeInHierarchy);
        Assert.Equal("1(Clone)", copy.name);
        Assert.True(((GameObject)copy).activeInHierarchy);
        Assert.Null(ResourceManager.ShareInstance.LoadSyncAndInstantiate("UIPrefabs/NoSuchView"));
        Assert.False(missingCalled);
    }

    [Fact]
    public void LoadAsyncAndInstantiateGivesACopyAfterTheLoad()
    {
        Boot();
        GameObject box = null;

        // The copy is handed over only after frames run, and it is a new object distinct from the
        // loaded asset.
        ResourceManager.ShareInstance.LoadAsyncAndInstantiate("UIPrefabs/MainMenu/MessageBox", o => box = (GameObject)o);
        Assert.Null(box);
        EngineLoop.Run(0.1f);

        Assert.Equal("MessageBox(Clone)", box.name);
        Assert.NotNull(box.transform.Find("messagelb").GetComponent<UILabel>());
        Assert.NotSame(Resources.Load("UIPrefabs/MainMenu/MessageBox"), box);
    }
}
