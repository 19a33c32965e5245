/*
 * Base class for enemy projectiles. Initialze stores the owner, direction, speed, damage and
 * critical value, then calls OnInitialzed so a subclass can do its own setup. OnTriggerEnter sorts
 * each contact into three overridable hooks: a layer outside m_LayerMask, the owner's own object,
 * or anything else. That last case gets the stored damage if the object has an ITakeDamage
 * component, and zero otherwise.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [SerializeField]
    protected Enemy_Direction m_Direction = Enemy_Direction.enemy_dir_left;

    protected int m_Damage;

    protected float m_Speed;

    public LayerMask m_LayerMask;

    protected GameObject m_Owner;

    protected Vector3 m_InitVelocity;

    protected Vector3 m_TargetPosition;

    protected int m_Critical;

    public void Initialze(GameObject owner, Enemy_Direction direction, float speed, int damage, bool flag, int critical)
    {
        m_Owner = owner;
        m_Direction = direction;
        m_Speed = speed;
        m_Damage = damage;
        m_Critical = critical;
        OnInitialzed();
    }

    protected virtual void OnInitialzed()
    {
    }

    protected virtual void OnTriggerEnter(Collider collider)
    {
        // The collider's layer is tested as a single bit of the mask. For example, layer 8 checks
        // bit value 256.
        if ((m_LayerMask.value & (1 << collider.gameObject.layer)) == 0)
        {
            NotColliderWith(collider);
            return;
        }
        // The owner check comes after the layer test, so an owner on an excluded layer goes to
        // NotColliderWith instead.
        bool flag = collider.gameObject == m_Owner;
        if (flag)
        {
            OnColliderOwner();
            return;
        }
        ITakeDamage iTakeDamage = (ITakeDamage)(object)collider.gameObject.GetComponent(typeof(ITakeDamage));
        if (iTakeDamage != null)
        {
            OnColliderTakeDamage(collider, m_Damage);
        }
        else
        {
            OnColliderTakeDamage(collider, 0);
        }
    }

    protected virtual void NotColliderWith(Collider collider)
    {
    }

    protected virtual void OnColliderOwner()
    {
    }

    protected virtual void OnColliderTakeDamage(Collider collider, int damage)
    {
    }
}
