using System.Collections;
using UnityEngine;

/// <summary>
/// Boss5's slam: Attack2CallBack slides it in above the arena's left side and then hangs it on
/// skill2pos; once in place it drops to the boss's feet, hurts the hero under it once, and goes
/// back to the enemy pool.
/// </summary>
public class Boss5Skill2 : MonoBehaviour
{
    [SerializeField]
    private BoxCollider curCollider;

    /// <summary>
    /// The slide of Attack2CallBack (1 s) and a short hover before the drop.
    /// </summary>
    [SerializeField]
    private float waitTime = 1.2f;

    /// <summary>
    /// How far it drops: the height above the boss it slides in at.
    /// </summary>
    [SerializeField]
    private float dropHeight = 6.5f;

    [SerializeField]
    private float dropTime = 0.2f;

    [SerializeField]
    private float stayTime = 0.4f;

    private bool damageIsDone;

    private void OnEnable()
    {
        // Pooled objects are reused, so the collider is off again until the drop.
        curCollider.enabled = false;
        damageIsDone = false;
        StartCoroutine(Slam());
    }

    private IEnumerator Slam()
    {
        yield return new WaitForSeconds(waitTime);

        curCollider.enabled = true;
        for (float dropped = 0f; dropped < dropHeight; )
        {
            float step = Mathf.Min(dropHeight / dropTime * Time.deltaTime, dropHeight - dropped);
            transform.position += Vector3.down * step;
            dropped += step;
            yield return null;
        }

        yield return new WaitForSeconds(stayTime);

        curCollider.enabled = false;
        UIManager.enemySpawnPool.Despawn(transform);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible &&
            !PlayerController.curPlayer.specialInvincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(gameObject,
                LevelManager.Instance.boss.Data.Attack, DAMAGE_TYPE_ENUM.damage_type_normal, 0, true);
        }
    }
}
