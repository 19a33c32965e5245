/*
 * Deals m_Damage to a player who is not invincible on contact, and removes itself when it hits the
 * player, a wall or terrain. Each removal shakes the camera briefly and spawns an explosion
 * effect.
 */
using UnityEngine;

public class EnemyBulletFall : EnemyBullet
{
    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            PlayerController.curPlayer.TakeDamage(base.gameObject, m_Damage, DAMAGE_TYPE_ENUM.damage_type_normal, 0, _hitAudio: true);
            DestorySelf();
        }
        else if (collider.gameObject.tag == "Wall" || collider.gameObject.tag == "Terrain")
        {
            DestorySelf();
        }
    }

    protected virtual void DestorySelf()
    {
        LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
        // The effect is placed while this transform is still active, before it goes back to the
        // pool.
        Transform transform = UIManager.enemySpawnPool.Spawn("Effect_Explosion");
        transform.position = base.transform.position;
        UIManager.enemySpawnPool.Despawn(base.transform);
    }
}
