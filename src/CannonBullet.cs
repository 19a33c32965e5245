using UnityEngine;

/// <summary>
/// A turret's shell: flies the way its turret faces at the turret's bullet speed, hurts the hero
/// with the level's turret attack, and bursts on the hero, a wall or after its life time.
/// </summary>
public class CannonBullet : EnemyBullet
{
    [SerializeField]
    private float liveTime = 3f;

    private float leftTime;

    private Vector3 dir;

    public void Build(CannonTurret turret)
    {
        Initialze(turret.gameObject, turret.curDirection == SceneObjectBase.SceneObject_Direction.Left ? Enemy_Direction.enemy_dir_left : Enemy_Direction.enemy_dir_right,
            turret.bulletSpeed, LevelManager.Instance.stMap.turretAttack, false, 0);
    }

    protected override void OnInitialzed()
    {
        leftTime = liveTime;
        dir = Vector3.right * (int)m_Direction;
    }

    private void Update()
    {
        if ((leftTime -= Time.deltaTime) <= 0f)
        {
            Burst();
            return;
        }
        transform.Translate(dir * m_Speed * Time.deltaTime, Space.World);
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.tag == "Player")
        {
            if (!PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
            {
                PlayerController.curPlayer.TakeDamage(gameObject, damage, DAMAGE_TYPE_ENUM.damage_type_normal, m_Critical, _hitAudio: true);
            }
            Burst();
        }
        else if (collider.tag == "Wall" || collider.tag == "Terrain")
        {
            Burst();
        }
    }

    private void Burst()
    {
        UIManager.enemySpawnPool.Spawn("Effect_TurretExplosion", transform.position, Quaternion.identity);
        UIManager.enemySpawnPool.Despawn(transform);
    }
}
