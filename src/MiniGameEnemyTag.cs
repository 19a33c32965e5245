/*
 * A pooled floating label that follows a world object on screen and then leaves in one of two
 * ways. Each LateUpdate, until stopped, it maps the root's position through the main camera to
 * screen space and then into UI space. NormalDismissAnimation freezes it and tweens it toward the
 * score label, after which OnNormalDismissFinished adds its score and despawns it.
 * SpecialDismissAnimation fades it out and despawns it without scoring.
 */
using UnityEngine;

public class MiniGameEnemyTag : MonoBehaviour
{
    private Transform root;

    public UILabel label;
    public TweenPosition tp;
    public TweenAlpha ta;

    private bool stop = false;

    private int score = 0;

    public static MiniGameEnemyTag ShowMiniGameEnemyTag(Transform root, string content)
    {
        Transform chat_t = UIManager.uiPool.Spawn("MiniGameEnemyTag");
        MiniGameEnemyTag mget = chat_t.GetComponent<MiniGameEnemyTag>();
        mget.root = root;
        mget.label.text = content;
        // Cleared on every spawn because instances are reused from the pool.
        mget.stop = false;
        return mget;
    }

    private void LateUpdate()
    {
        if (root && Camera.main && UICamera.currentCamera && !stop)
        {
            Vector3 screen_pos;
            screen_pos = Camera.main.WorldToScreenPoint(root.position);
            screen_pos = UICamera.currentCamera.ScreenToWorldPoint(screen_pos);
            transform.position = new Vector3(screen_pos.x, screen_pos.y);
        }
    }

    public void NormalDismissAnimation(int score)
    {
        stop = true;
        this.score = score;
        tp.from = transform.localPosition;
        tp.to = MiniGame1UIManager.Instance["score"].target.transform.position * (float)Screen.height / 2f;
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void OnNormalDismissFinished()
    {
        MiniGame1Manager.Instance.score += score;
        MiniGame1UIManager.Instance.UpdateScore(MiniGame1Manager.Instance.score);
        UIManager.uiPool.Despawn(transform);
    }

    public void SpecialDismissAnimation()
    {
        stop = true;
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    public void OnSpecialDismissFinished()
    {
        UIManager.uiPool.Despawn(transform);
    }

    /// <summary>
    /// Rewinds both tweens when the instance goes back to the pool, so the next spawn starts clean.
    /// </summary>
    private void OnDisable()
    {
        tp.ResetToBeginning();
        ta.ResetToBeginning();
    }
}
