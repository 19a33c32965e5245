// Stand-in for iTween's iTweenPath: a named path of points placed in a view.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named list of world points; GetPath finds an active, enabled one by name (any case).</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The points of the path with this name, or null (logged) when there is none.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
        {
            if (path.enabled && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return path.nodes.ToArray();
            }
        }
        Debug.LogError("iTweenPath: no path named " + requestedName);
        return null;
    }
}
