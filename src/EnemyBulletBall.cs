/*
 * Moves a pooled enemy projectile for up to 2 seconds. It either aims at the player's position at
 * launch or flies straight left or right. OnInitialzed fixes the direction and rotation once;
 * Update counts down the lifetime and moves the bullet in world space at moveSpeed. Hitting a
 * player who is not invincible deals damage and returns the bullet to the pool.
 */
using UnityEngine;

public class EnemyBulletBall : EnemyBullet
{
    [SerializeField]
    private FLY_TYPE_ENUM type = FLY_TYPE_ENUM.fly_straight;

    [SerializeField]
    private float moveSpeed;

    public float m_LiveTime;

    [SerializeField]
    private Vector3 dir;

    [SerializeField]
    private float bulletAngle;

    protected override void OnInitialzed()
    {
        m_LiveTime = 2f;
        if (type == FLY_TYPE_ENUM.fly_straight)
        {
            // With no current player, dir and the rotation keep their previous or serialized
            // values.
            if (PlayerController.curPlayer != null)
            {
                m_TargetPosition = PlayerController.curPlayer.transform.position + Vector3.up * 0.5f;
                dir = (m_TargetPosition - base.transform.position).normalized;
                // The angle comes from absolute offsets, so it lies between 0 and 90 degrees, and
                // 57.29578 converts radians to degrees. The branches below restore the quadrant.
                // For example, 45° up and to the left gives 180 − 45 = 135°, and down and to the
                // left gives −135°.
                bulletAngle = Mathf.Atan2(Mathf.Abs(m_TargetPosition.y - base.transform.position.y), Mathf.Abs(m_TargetPosition.x - base.transform.position.x)) * 57.29578f;
                if (dir.x >= 0f)
                {
                    base.transform.localEulerAngles = new Vector3(0f, 0f, bulletAngle * (dir.y >= 0f ? 1 : (-1)));
                }
                else
                {
                    base.transform.localEulerAngles = new Vector3(0f, 0f, (180f - bulletAngle) * (dir.y >= 0f ? 1 : (-1)));
                }
            }
        }
        else
        {
            // A left-facing shot moves along −x and is turned 180° about y; any other direction
            // moves along +x with no rotation.
            dir = ((m_Direction != Enemy_Direction.enemy_dir_left) ? new Vector3(1f, 0f, 0f) : new Vector3(-1f, 0f, 0f));
            base.transform.localEulerAngles = ((m_Direction != Enemy_Direction.enemy_dir_left) ? Vector3.zero : (Vector3.up * 180f));
        }
    }

    private void Update()
    {
        // The subtraction and the expiry check share one expression. An expired bullet is
        // despawned instead of moved on that frame.
        if ((m_LiveTime -= Time.deltaTime) <= 0f)
        {
            DestorySelf();
        }
        else
        {
            base.transform.Translate(dir * Time.deltaTime * moveSpeed, Space.World);
        }
    }

    protected override void NotColliderWith(Collider collider)
    {
    }

    protected override void OnColliderOwner()
    {
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            // This uses the damage argument, which the base class sets to m_Damage only for
            // targets that have ITakeDamage. Hits on anything other than the player leave the
            // bullet flying.
            PlayerController.curPlayer.TakeDamage(base.transform.gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, m_Critical, _hitAudio: true);
            DestorySelf();
        }
    }

    protected virtual void DestorySelf()
    {
        UIManager.enemySpawnPool.Despawn(base.transform);
    }
}
