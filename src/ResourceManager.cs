/*
 * Caches Resources assets by path in AssetData entries, each of which loads its object once and
 * hands it back on later calls. The public loaders look up or create the entry. They then either
 * return the object at once or run a coroutine on a shared host that calls back when done. The
 * instantiate variants clone the loaded asset before the callback, and the coroutine host's
 * ShareInstance must be able to start coroutines when these run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : Singleton<ResourceManager>
{
    private Dictionary<string, AssetData> assets;

    /// <summary>
    /// Every lookup raises RefCount by one, and a new entry is created at 0 first. So the first
    /// call for a path returns a count of 1 and the third returns 3.
    /// </summary>
    public AssetData GetAssetDataByPath(string path)
    {
        AssetData assetData = null;
        if (!assets.ContainsKey(path))
        {
            assetData = new AssetData();
            assetData.Path = path;
            assetData.RefCount = 0;
            assets.Add(path, assetData);
        }
        else
        {
            assetData = assets[path];
        }
        assetData.RefCount++;
        return assetData;
    }


    /// <summary>
    /// The dictionary is built here, during the singleton's construction, so it exists before any
    /// lookup.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        assets = new Dictionary<string, AssetData>();
    }

    public class AssetData
    {
        public string Path { get; set; }

        public UnityEngine.Object Obj { get; private set; }

        bool IsOk
        {
            get { return Obj != null; }
        }

        public int RefCount { get; set; }

        /// <summary>
        /// Loads only while Obj is null; an exception is logged and leaves Obj null.
        /// </summary>
        private void ResourceLoad()
        {
            try
            {
                if (!IsOk)
                {
                    Obj = Resources.Load(Path);
                }
            }
            catch (Exception e)
            {
                Debug.Log("ResourceLoad Error!" + e.Message);
            }
        }

        public UnityEngine.Object LoadSync()
        {
            if (!IsOk)
            {
                ResourceLoad();
            }
            return Obj;
        }

        /// <summary>
        /// The load itself is synchronous: it waits one frame, loads, waits another frame, and
        /// calls action only if an object was loaded, so a missing asset never calls back. An
        /// object already cached is passed back at once.
        /// </summary>
        public IEnumerator LoadSync(Action<UnityEngine.Object> action)
        {
            if (action == null)
            {
                Debug.Log("LoadSync action is Null!");
                yield break;
            }

            if (IsOk)
            {
                action(Obj);
                yield break;
            }

            yield return null;

            if (!IsOk)
            {
                ResourceLoad();
                yield return null;
            }

            if (IsOk)
            {
                action(Obj);
            }
        }

        public IEnumerator LoadAsync(Action<UnityEngine.Object> action, Action<float> progress)
        {
            if (action == null)
            {
                Debug.Log("LoadAsync action is Null!");
                yield break;
            }

            if (IsOk)
            {
                action(Obj);
                yield break;
            }

            ResourceRequest req = Resources.LoadAsync(Path);

            // Both loops report progress every frame; the first runs until progress reaches 0.9
            // and the second until the request finishes.
            while (req.progress < 0.9f)
            {
                if (progress != null)
                {
                    progress(req.progress);
                }

                yield return null;
            }

            while (!req.isDone)
            {
                if (progress != null)
                {
                    progress(req.progress);
                }

                yield return null;
            }

            // A loaded object is kept for later calls. action is called even when the loaded asset
            // is null; the instantiate wrappers below skip null results.
            Obj = req.asset;

            action(Obj);
        }

        public IEnumerator LoadAsync(Action<UnityEngine.Object> action)
        {
            return LoadAsync(action, null);
        }
    }

    public UnityEngine.Object LoadSync(string path)
    {
        AssetData assetData = GetAssetDataByPath(path);
        if (assetData != null)
        {
            return assetData.LoadSync();
        }

        return null;
    }

    public void LoadSync(string path, Action<UnityEngine.Object> action)
    {
        AssetData assetData = GetAssetDataByPath(path);

        if (assetData != null)
        {
            CtripManager.ShareInstance.StartCoroutine(assetData.LoadSync(action));
        }
    }

    public void LoadAsync(string path, Action<UnityEngine.Object> action, Action<float> progress)
    {
        AssetData assetData = GetAssetDataByPath(path);
        if (assetData != null)
        {
            CtripManager.ShareInstance.StartCoroutine(assetData.LoadAsync(action, progress));
        }
    }

    public void LoadAsync(string path, Action<UnityEngine.Object> action)
    {
        AssetData assetData = GetAssetDataByPath(path);
        if (assetData != null)
        {
            CtripManager.ShareInstance.StartCoroutine(assetData.LoadAsync(action, null));
        }
    }

    /// <summary>
    /// Returns a clone of obj, or null when obj is null or cloning throws, and logs either case.
    /// </summary>
    private UnityEngine.Object InstantiateSelf(UnityEngine.Object obj)
    {
        if (obj == null)
        {
            Debug.Log("InstantiateSelf obj is Null!");
            return null;
        }
        try
        {
            UnityEngine.Object tempObj = UnityEngine.Object.Instantiate(obj);
            return tempObj;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        return null;
    }


    public UnityEngine.Object LoadSyncAndInstantiate(string path)
    {
        UnityEngine.Object obj = LoadSync(path);
        if (obj != null)
        {
            return InstantiateSelf(obj);
        }

        return null;
    }

    public void LoadSyncAndInstantiate(string path, Action<UnityEngine.Object> action)
    {
        if (action == null)
        {
            Debug.Log("LoadSyncAndInstantiate action is Null!");
            return;
        }

        // action gets only successful clones; a null asset leaves it uncalled.
        LoadSync(path, (_obj) =>
        {
            if (_obj != null)
            {
                action(InstantiateSelf(_obj));
            }
        });

    }

    public void LoadAsyncAndInstantiate(string path, Action<UnityEngine.Object> action, Action<float> progress)
    {
        if (action == null)
        {
            Debug.Log("LoadSyncAndInstantiate action is Null!");
            return;
        }

        LoadAsync(path, (_obj) =>
        {
            if (_obj != null)
            {
                action(InstantiateSelf(_obj));
            }
        }, progress);

    }
    public void LoadAsyncAndInstantiate(string path, Action<UnityEngine.Object> action)
    {
        LoadAsyncAndInstantiate(path, action, null);
    }

}
