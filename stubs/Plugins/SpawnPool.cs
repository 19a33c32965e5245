// Stand-in for the spawn pool plug-in's SpawnPool: hands out copies of its prefabs and takes
// them back for reuse instead of destroying them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Spawn gives an inactive copy of the named prefab that an earlier Despawn put back, or a new
/// copy ("Name(Clone)") made inactive; either way under the pool's transform, at the prefab's
/// local scale, placed, counted as spawned and then activated, so its Awake and OnEnable see it
/// in place. Despawn deactivates the copy and puts it back under the pool.
/// </summary>
public class SpawnPool : MonoBehaviour
{
    /// <summary>The prefabs this pool can spawn, each found by its name.</summary>
    public GameObject[] prefabs = new GameObject[0];

    readonly Dictionary<Transform, GameObject> made = new Dictionary<Transform, GameObject>(ReferenceEqualityComparer.Instance);
    readonly HashSet<Transform> spawned = new HashSet<Transform>(ReferenceEqualityComparer.Instance);

    /// <summary>A copy of the named prefab at world position zero with no rotation.</summary>
    public Transform Spawn(string prefabName)
    {
        return Spawn(prefabName, Vector3.zero, Quaternion.identity);
    }

    /// <summary>A copy of the named prefab at this world position and rotation; null if the pool has no such prefab.</summary>
    public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
    {
        GameObject prefab = prefabs.FirstOrDefault(p => p != null && p.name == prefabName);
        if (prefab == null)
        {
            Debug.LogError("SpawnPool " + name + " has no prefab named " + prefabName);
            return null;
        }
        foreach (Transform lost in made.Keys.Where(k => k == null).ToList())
        {
            made.Remove(lost);
            spawned.Remove(lost);
        }
        Transform inst = made.Keys.FirstOrDefault(k => made[k] == prefab && !spawned.Contains(k));
        if (inst == null)
        {
            inst = MakeInactiveCopy(prefab);
            made[inst] = prefab;
        }
        inst.SetParent(transform, false);
        inst.localScale = prefab.transform.localScale;
        inst.position = pos;
        inst.rotation = rot;
        spawned.Add(inst);
        inst.gameObject.SetActive(true);
        return inst;
    }

    static Transform MakeInactiveCopy(GameObject prefab)
    {
        // A view loaded by Resources sits outside the scene, so flipping its own flag sends nothing.
        bool wasActive = prefab.activeSelf;
        if (!prefab.activeInHierarchy)
        {
            prefab.SetActive(false);
        }
        GameObject copy = Instantiate(prefab);
        prefab.SetActive(wasActive);
        copy.SetActive(false);
        return copy.transform;
    }

    /// <summary>Deactivates a copy this pool spawned and keeps it under the pool for reuse.</summary>
    public void Despawn(Transform instance)
    {
        if (!IsSpawned(instance))
        {
            Debug.LogWarning("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
            return;
        }
        spawned.Remove(instance);
        instance.gameObject.SetActive(false);
        instance.SetParent(transform, false);
    }

    /// <summary>Whether the instance is out of this pool now: spawned and not despawned since.</summary>
    public bool IsSpawned(Transform instance)
    {
        return instance != null && spawned.Contains(instance);
    }
}
