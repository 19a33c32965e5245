using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy5's flame: for its burn time it hurts the hero it touches, once, then goes back to the
/// enemy pool.
/// </summary>
public class EnemyBulletSpoutFlame : EnemyBullet
{
    [SerializeField]
    private float burnTime = 1f;

    private bool damageIsDone;

    public void Build(int damage)
    {
        m_Damage = damage;
        damageIsDone = false;
        StartCoroutine(DestorySelfDelay());
    }

    private IEnumerator DestorySelfDelay()
    {
        yield return new WaitForSeconds(burnTime);
        UIManager.enemySpawnPool.Despawn(transform);
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (!damageIsDone && collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, m_Critical, _hitAudio: true);
        }
    }
}
