/*
 * One pellet of a spread shot. Build sets a 2 second lifetime and the damage, and Update moves the
 * pellet along its own negative right axis. On timeout or on hitting the player it deactivates
 * itself instead of going back to the pool; EnemyBulletSpreadCtrl reactivates and rebuilds it for
 * the next shot.
 */
using UnityEngine;

public class EnemyBulletSpread : EnemyBullet
{
    [SerializeField]
    private float moveSpeed;

    public float m_LiveTime;

    public void Build(int damage)
    {
        m_LiveTime = 2f;
        m_Damage = damage;
    }

    private void Update()
    {
        if ((m_LiveTime -= Time.deltaTime) <= 0f)
        {
            DestorySelf();
        }
        else
        {
            // The direction follows the pellet's world rotation, so the controller's 180° turn of
            // bulletRoot reverses every pellet.
            base.transform.Translate(-base.transform.right * Time.deltaTime * moveSpeed, Space.World);
        }
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            // m_Critical is not set by Build, so it keeps whatever value the object already holds.
            PlayerController.curPlayer.TakeDamage(base.transform.gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, m_Critical, _hitAudio: true);
            DestorySelf();
        }
    }

    protected virtual void DestorySelf()
    {
        base.gameObject.SetActive(value: false);
    }
}
