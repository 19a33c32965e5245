using UnityEngine;

/// <summary>
/// A hero's pooled bullet: Build sends it flying from the hero the way the hero faces; on a
/// trigger with anything but the hero that can take damage it hurts it with the hero's attack, and
/// it goes back to the player pool when it stops or after its life time.
/// </summary>
public class BulletBase : MonoBehaviour
{
    public float speed = 12f;

    public float lifeTime = 1.5f;

    public DAMAGE_TYPE_ENUM damageType = DAMAGE_TYPE_ENUM.damage_type_normal;

    protected Vector3 direction = Vector3.right;

    protected float startTime;

    public void Build(Vector3 position, PlayerDirection playerDirection)
    {
        transform.position = position;
        direction = Vector3.right * (int)playerDirection;
        Initialize();
    }

    public virtual void Initialize()
    {
        startTime = Time.time;
    }

    protected virtual void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
        if (Time.time - startTime >= lifeTime)
        {
            gameObject.SetActive(false);
        }
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        ITakeDamage takeDamage = (ITakeDamage)(object)collider.gameObject.GetComponent(typeof(ITakeDamage));
        if ((takeDamage != null || collider.tag.Equals("Wall")) && !collider.tag.Equals("Player"))
        {
            ColliderTakeDamage(collider, takeDamage);
        }
    }

    /// <summary>
    /// Hurts what was hit with the hero's attack for this bullet's kind; subclasses decide whether
    /// the bullet stops.
    /// </summary>
    protected virtual void ColliderTakeDamage(Collider collider, ITakeDamage takeDamage)
    {
        if (takeDamage != null && PlayerController.curPlayer != null)
        {
            takeDamage.TakeDamage(gameObject, PlayerController.curPlayer.GetAttackByDamageType(damageType), damageType, PlayerController.curPlayer.DataCritical);
            PlayerController.curPlayer.AddCombo();
        }
    }

    /// <summary>
    /// A stopped bullet goes back to the pool.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (UIManager.playerSpawnPool != null && UIManager.playerSpawnPool.IsSpawned(transform))
        {
            UIManager.playerSpawnPool.Despawn(transform);
        }
    }
}
