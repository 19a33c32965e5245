// Stand-in for NGUI's NGUITools: the helpers that add a copy of a view under a parent, empty a
// parent, and set the layer of a tree.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab under the parent, at local position zero, rotation identity and
    /// scale one, on the parent's layer. Its scripts wake once it is under the parent.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (parent == null)
        {
            return Object.Instantiate(prefab);
        }
        Transform p = parent.transform;
        GameObject go = Object.Instantiate(prefab, p.position, p.rotation, p);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>Takes every child off the transform at once and destroys it at the end of the frame.</summary>
    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t)
        {
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>Puts every descendant of t (not t itself) on the layer.</summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}
