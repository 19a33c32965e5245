/*
 * Base for player skill projectiles. On hitting an enemy, a boss or a damageable wall object it
 * deals player damage, then spawns an explosion from the player pool and returns itself to that
 * pool. Build and Update are empty hooks for subclasses.
 */
using System;
using UnityEngine;

public class PlayerSkillEffect : MonoBehaviour
{
    protected string playerName;

    protected string tempExplosionName;

    protected float startTime;

    protected float despawnTime = 2;

    [SerializeField]
    protected float bulletSpeed;

    public virtual void Build()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // Hits on other tags do nothing, and the projectile keeps going.
        if (collider.tag.Equals("Enemy"))
        {
            // Every collider tagged Enemy or Boss must carry an ITakeDamage component, since it is
            // called without a null check; damage and critical come from the current player.
            ITakeDamage Ienemy = collider.GetComponent<ITakeDamage>();
            Ienemy.TakeDamage(
                gameObject,
                PlayerController.curPlayer.GetAttackByDamageType(DAMAGE_TYPE_ENUM.damage_type_skill),
                DAMAGE_TYPE_ENUM.damage_type_skill,
                PlayerController.curPlayer.DataCritical
            );

            ShowExplosionAndDestory();
        }
        else if (collider.tag.Equals("Boss"))
        {
            ITakeDamage Ienemy = collider.GetComponent<ITakeDamage>();
            Ienemy.TakeDamage(
                gameObject,
                PlayerController.curPlayer.GetAttackByDamageType(DAMAGE_TYPE_ENUM.damage_type_skill),
                DAMAGE_TYPE_ENUM.damage_type_skill,
                PlayerController.curPlayer.DataCritical
            );

            ShowExplosionAndDestory();
        }
        else if (collider.tag.Equals("Wall"))
        {
            // Only Wall objects whose names start with these turret or core prefixes take damage,
            // as normal rather than skill type; every Wall hit still ends the projectile.
            if (collider.name.StartsWith("Core") ||
                collider.name.StartsWith("MortarTurret") ||
                collider.name.StartsWith("LaserTurret") ||
                collider.name.StartsWith("CannonTurret") ||
                collider.name.StartsWith("SpreadTurret"))
            {
                ITakeDamage Ienemy = collider.GetComponent<ITakeDamage>();
                Ienemy.TakeDamage(
                    gameObject,
                    PlayerController.curPlayer.GetAttackByDamageType(DAMAGE_TYPE_ENUM.damage_type_normal),
                    DAMAGE_TYPE_ENUM.damage_type_normal,
                    PlayerController.curPlayer.DataCritical
                );
            }

            ShowExplosionAndDestory();
        }
    }

    protected virtual void ShowExplosionAndDestory()
    {
        // No explosion appears when there is no current player or tempExplosionName is empty.
        if (PlayerController.curPlayer != null && !string.IsNullOrEmpty(tempExplosionName))
        {
            Transform explosion = UIManager.playerSpawnPool.Spawn(tempExplosionName);
            explosion.position = transform.position;
        }

        // Despawns only if the pool still counts this transform as spawned, so a repeated call
        // after it was returned does not despawn it again.
        if (UIManager.playerSpawnPool.IsSpawned(transform))
        {
            UIManager.playerSpawnPool.Despawn(transform);
        }
    }
}
