using UnityEngine;

/// <summary>
/// An object placed in a level's layout; the level builds it with the properties its name carries
/// after the prefab name ("Prefab_a_b" gives "a", "b").
/// </summary>
public class SceneObjectScriptableBase : MonoBehaviour
{
    public virtual void Build(params string[] properties)
    {
    }
}
