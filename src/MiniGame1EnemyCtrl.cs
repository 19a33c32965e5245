using UnityEngine;

/// <summary>
/// Base of the first mini game's enemies (MiniGame1EnemyAirAI, MiniGame1EnemyGroundAI) over an
/// EnemyControll: its points, speed, facing and the tag above it naming its score, reward or
/// punishment. MiniGame1Manager sets isReward (and the ground AI's isPunish) before Build.
/// </summary>
public class MiniGame1EnemyCtrl : MonoBehaviour
{
    /// <summary>
    /// Points a plain one brings when knocked out; even, as the result counts them down by two.
    /// </summary>
    public int score = 10;

    /// <summary>
    /// Distance a frame (scaled by timeScale) that Build starts speed from.
    /// </summary>
    public float tempSpeed = 0.05f;

    public float speed;

    public bool isReward;

    /// <summary>
    /// The rewards' tag texts: 0 freezes the clock, 1 an extra card.
    /// </summary>
    public string[] rewardContent = new string[0];

    /// <summary>
    /// The punishments' tag texts: 0 takes three seconds, 1 slows the player.
    /// </summary>
    public string[] punishContent = new string[0];

    public int rewardIndex;

    public int punishIndex;

    /// <summary>
    /// Where the tag follows the enemy.
    /// </summary>
    public Transform tipPos;

    public MiniGameEnemyTag tip;

    protected EnemyControll m_EnemyControll;

    protected Animator animator;

    protected AnimatorStateInfo stateInfo;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Faces the player: right when the player stands to the right, else left.
    /// </summary>
    protected void RotateLookAtTarget()
    {
        Transform target = MiniGame1Manager.Instance.player.transform;
        m_EnemyControll.MDirection = target.position.x > transform.position.x ? Enemy_Direction.enemy_dir_right : Enemy_Direction.enemy_dir_left;
    }

    /// <summary>
    /// Put back while still an enemy (it flew off, or the round ended): its tag goes back too. A
    /// knocked-out one (on the Object layer) leaves its tag to finish its own dismissal.
    /// </summary>
    void OnDisable()
    {
        if (tip != null && gameObject.layer == LayerMask.NameToLayer("Enemy") && UIManager.uiPool != null && UIManager.uiPool.IsSpawned(tip.transform))
        {
            UIManager.uiPool.Despawn(tip.transform);
        }
        tip = null;
    }
}
