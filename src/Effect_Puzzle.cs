using UnityEngine;

/// <summary>
/// A found puzzle piece flying from the top corner to its place in the world puzzle.
/// </summary>
public class Effect_Puzzle : MonoBehaviour
{
    public TweenPosition tp;

    public void Build(Vector3 target)
    {
        tp.from = transform.localPosition;
        tp.to = target;
        tp.ResetToBeginning();
        tp.PlayForward();
    }
}
