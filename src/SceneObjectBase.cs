using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A layout object that fights: it faces a way, has HP (the level's turret HP) and reacts to the
/// hero within its trigger distance.
/// </summary>
public class SceneObjectBase : SceneObjectScriptableBase
{
    public enum SceneObject_Direction
    {
        Left = -1,
        Right = 1
    }

    [Serializable]
    public class SceneObjectData
    {
        public int hp;

        public float triggerEnterDistance = 8f;
    }

    public SceneObject_Direction curDirection = SceneObject_Direction.Left;

    public SceneObjectData data = new SceneObjectData();

    public bool isDestroyed;

    /// <summary>
    /// A short red flash on the object's renderers when it is hit.
    /// </summary>
    protected IEnumerator Hurt()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            r.material.color = Color.red;
        }
        yield return new WaitForSeconds(0.1f);
        foreach (Renderer r in renderers)
        {
            r.material.color = Color.white;
        }
    }
}
