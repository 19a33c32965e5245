using UnityEngine;

/// <summary>
/// Anything the hero's or an enemy's attacks can hurt; obj is the attacker or its bullet.
/// </summary>
public interface ITakeDamage
{
    void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical);

    void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge);
}
