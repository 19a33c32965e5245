/*
 * A ground spike raised by EnemyBulletStabCtrl. Build resets its scale tween; OnPosFinished moves
 * it to the rock's local position and plays the scale; OnScaleFinished deactivates it. Touching a
 * player who is not invincible deals damage but does not remove the spike, so it can hit again on
 * a new contact while it exists.
 */
using System.Collections;
using UnityEngine;

public class EnemyBulletStab : EnemyBullet
{
    [SerializeField]
    private TweenScale scale;

    [SerializeField]
    private Transform rock;

    public void Build(int damage)
    {
        m_Damage = damage;
        scale.ResetToBeginning();
    }

    public void OnPosFinished()
    {
        // The spike appears where the rock's position tween ended.
        scale.transform.localPosition = rock.localPosition;
        scale.PlayForward();
    }

    public void OnScaleFinished()
    {
        DestorySelf();
    }

    private IEnumerator DestorySelfDelay()
    {
        yield return new WaitForSeconds(0.1f);
        DestorySelf();
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            // There is no DestorySelf call here, so the spike stays up until its scale tween
            // finishes.
            PlayerController.curPlayer.TakeDamage(base.transform.gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, m_Critical, _hitAudio: true);
        }
    }

    protected virtual void DestorySelf()
    {
        base.gameObject.SetActive(value: false);
    }
}
