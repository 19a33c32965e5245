/*
 * Makes a pooled ground hit that opens its collider for 0.5 seconds after each enable. Only the
 * first player contact that window, while the player isn't invincible, deals the boss's attack
 * damage and applies the hurt state, with no knockback.
 */
using System.Collections;
using UnityEngine;

public class Boss5Skill4 : MonoBehaviour
{
    [SerializeField]
    private BoxCollider curCollider;

    private bool damageIsDone;

    private void OnEnable()
    {
        curCollider.enabled = true;
        StartCoroutine(DisableCollider());

        // The flag is cleared on each enable, so every reuse from the pool can land one hit.
        damageIsDone = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible &&
            !PlayerController.curPlayer.specialInvincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(gameObject,
                LevelManager.Instance.boss.Data.Attack, DAMAGE_TYPE_ENUM.damage_type_normal, 0, true);

            PlayerController.curPlayer.curDebuffType = PlayerController.DebuffType.DebuffType_Hurt;
            PlayerController.curPlayer.Hurt();
        }
    }

    private IEnumerator DisableCollider()
    {
        yield return new WaitForSeconds(0.5f);
        curCollider.enabled = false;
    }
}
