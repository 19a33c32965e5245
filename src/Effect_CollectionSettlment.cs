using System;
using UnityEngine;

/// <summary>
/// A found collection item shown big in the middle before it flies to its slot.
/// </summary>
public class Effect_CollectionSettlment : MonoBehaviour
{
    public UISprite icon;

    public void Build(string itemId)
    {
        icon.spriteName = "loot" + itemId;
        foreach (UITweener tweener in GetComponentsInChildren<UITweener>(true))
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }

    /// <summary>
    /// Flies to the item's slot, then runs onArrived and goes back to the UI pool.
    /// </summary>
    public void Move(Vector3 position, Action onArrived)
    {
        TweenPosition move = UITweener.Begin<TweenPosition>(gameObject, 0.5f);
        move.from = transform.localPosition;
        move.to = position;
        move.SetOnFinished(() =>
        {
            onArrived();
            UIManager.uiPool.Despawn(transform);
        });
    }
}
