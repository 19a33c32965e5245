using UnityEngine;

/// <summary>
/// A pooled flash: Build plays its tweens from the start; AutoReleaseUI beside it puts it back in
/// the UI pool.
/// </summary>
public class Effect_Flash : MonoBehaviour
{
    public void Build()
    {
        foreach (UITweener tweener in GetComponentsInChildren<UITweener>(true))
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
}
