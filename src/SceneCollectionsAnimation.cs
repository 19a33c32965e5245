/*
 * Plays a pickup animation: the root rotation always runs, plus the move tween and visibility of
 * either the puzzle or the collection child, chosen by the type string. Any other type plays only
 * the rotation. OnDisable hides both children, so a reused instance shows only the one requested.
 */
using UnityEngine;

public class SceneCollectionsAnimation : MonoBehaviour
{
    public GameObject puzzle;
    public TweenPosition puzzleTp;
    public GameObject collection;
    public TweenPosition collectionTp;
    public TweenRotation rootTr;

    public void Build(string type)
    {
        rootTr.ResetToBeginning();
        rootTr.PlayForward();
        switch (type)
        {
            case "puzzle":
                puzzleTp.ResetToBeginning();
                puzzleTp.PlayForward();
                puzzle.SetActive(true);
                break;
            case "collection":
                collectionTp.ResetToBeginning();
                collectionTp.PlayForward();
                collection.SetActive(true);
                break;
        }
    }

    private void OnDisable()
    {
        puzzle.SetActive(false);
        collection.SetActive(false);
    }
}
