/*
 * Explosion hit volume: Build sets damage and the sphere radius and enables the collider for 0.4
 * seconds, during which the first player contact while the player is not invincible deals the
 * damage or, when damage is 0, applies a hurt debuff. OnDisable resets the values so a reused
 * object stays harmless until built again.
 */
using System.Collections;
using UnityEngine;

public class ExplosionEffect : MonoBehaviour {   
    [SerializeField]
    private int damage;

    [SerializeField]
    private SphereCollider curCollider;
    
    private bool damageIsDone;

    public void Build(int _damage, float _explosionRadius, bool _damageIsDone) {
        damage = _damage;
        curCollider.radius = _explosionRadius;
        // Passing true makes the explosion harmless from the start.
        damageIsDone = _damageIsDone;
        StartCoroutine(DisableCollider());
    }

    private void OnTriggerEnter(Collider collider) {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible) {
            damageIsDone = true;

            if (damage != 0) {
                PlayerController.curPlayer.TakeDamage(gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, 0, false);
            }
            else {
                PlayerController.curPlayer.curDebuffType = PlayerController.DebuffType.DebuffType_Hurt;
                PlayerController.curPlayer.Hurt();
            }
        }
    }

    private IEnumerator DisableCollider() {
        curCollider.enabled = true;

        yield return new WaitForSeconds(0.4f);

        curCollider.enabled = false;
    }

    private void OnDisable() {
        damage = 0;
        curCollider.radius = 0.5f;
        damageIsDone = true;
    }
}
