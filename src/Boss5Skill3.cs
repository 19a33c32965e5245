/*
 * Drives a pooled sweeping attack: each activation restarts its rotation tween and opens its hit
 * collider for 0.3 seconds. The first qualifying player contact deals the boss's attack damage,
 * applies the hurt state and knocks the player back.
 */
using System.Collections;
using UnityEngine;

public class Boss5Skill3 : MonoBehaviour
{
    [SerializeField]
    private Transform parent;

    [SerializeField]
    private TweenRotation boss5Tr;

    [SerializeField]
    private BoxCollider curCollider;

    private bool damageIsDone;

    private void OnEnable()
    {
        boss5Tr.ResetToBeginning();
        boss5Tr.PlayForward();
        curCollider.enabled = true;
        StartCoroutine(DisableCollider());

        // Resetting the flag on every enable lets a reused pooled instance hit again.
        damageIsDone = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only one hit per activation lands, and none while the player is invincible.
        if (collider.tag.Equals("Player") && !damageIsDone && !PlayerController.curPlayer.invincible &&
            !PlayerController.curPlayer.specialInvincible)
        {
            damageIsDone = true;
            PlayerController.curPlayer.TakeDamage(gameObject,
                LevelManager.Instance.boss.Data.Attack, DAMAGE_TYPE_ENUM.damage_type_normal, 0, true);

            PlayerController.curPlayer.curDebuffType = PlayerController.DebuffType.DebuffType_Hurt;
            PlayerController.curPlayer.Hurt();
            // The knockback direction follows the sign of the parent's horizontal scale.
            PlayerController.curPlayer.BackwordByCollision(new Vector3(40f, 0f, 0f),parent.localScale.x);
        }
    }

    private IEnumerator DisableCollider()
    {
        yield return new WaitForSeconds(0.3f);
        curCollider.enabled = false;
    }
}
