/*
 * Throws a pooled projectile in an arc that covers xOffest horizontally over time seconds, under a
 * growing vertical term g. It is removed when it hits a player who is not invincible, a wall or
 * terrain. It has no lifetime limit.
 */
using UnityEngine;

public class EnemyBulletBubble : EnemyBullet
{
    [SerializeField]
    private float time;

    [SerializeField]
    private Transform pointA;

    [SerializeField]
    private Transform pointB;

    [SerializeField]
    private float xOffest;

    [SerializeField]
    private float g;

    private Vector3 speed;

    private Vector3 Gravity;

    private float tempTime;

    protected override void OnInitialzed()
    {
        float num = 0f;
        // The sign of the horizontal offset follows the facing direction: negative for left.
        num = ((m_Direction != Enemy_Direction.enemy_dir_left) ? xOffest : (0f - xOffest));
        pointA.position = base.transform.position;
        pointB.position = base.transform.position + Vector3.right * num;
        // The vertical start speed cancels the gravity term, so the bullet comes back to its start
        // height after time seconds: vy·t + ½g·t² = 0 gives vy = −½g·t. For example, with xOffest
        // 4, time 1 and g −10, the start speed is (±4, 5, 0).
        speed = new Vector3((pointB.position.x - pointA.position.x) / time, (pointB.position.y - pointA.position.y) / time - 0.5f * g * time, (pointB.position.z - pointA.position.z) / time);
        Gravity = Vector3.zero;
        tempTime = 0f;
    }

    private void Update()
    {
        // The gravity velocity is g times the elapsed time. Translate without a Space argument
        // moves in local space, so the object's rotation bends the path.
        Gravity.y = g * (tempTime += Time.deltaTime);
        base.transform.Translate(speed * Time.deltaTime);
        base.transform.Translate(Gravity * Time.deltaTime);
    }

    protected override void OnColliderTakeDamage(Collider collider, int damage)
    {
        if (collider.gameObject.tag == "Player" && !PlayerController.curPlayer.invincible && !PlayerController.curPlayer.specialInvincible)
        {
            // The hit uses m_Damage directly with a critical of 0, whatever damage argument was
            // passed.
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
        UIManager.enemySpawnPool.Despawn(base.transform);
    }
}
