/*
 * Base class for enemy components. It caches the Transform, CapsuleCollider, Rigidbody and
 * Animator the first time each is requested, holds the animator parameter names, and stores the
 * facing direction. Setting MDirection also turns the object to face that way, while
 * MDirectionNotRotate changes only the stored value.
 */
using UnityEngine;

public class EnemyComponent : MonoBehaviour
{
    [SerializeField]
    protected Enemy_Direction m_Direction = Enemy_Direction.enemy_dir_left;

    protected Transform m_Transform;

    protected CapsuleCollider m_Collider;

    protected Rigidbody m_Rigidbody;

    protected Animator m_Animator;

    /// <summary>
    /// These strings must match the parameter and state names in the enemy's animator.
    /// </summary>
    public readonly string ani_Idle = "idle";

    public readonly string ani_Showup = "showup";

    public readonly string ani_MoveSpeed = "speed";

    public readonly string ani_Attack = "attack";

    public readonly string ani_Attack1 = "attack1";

    public readonly string ani_Attack2 = "attack2";

    public readonly string ani_Attack3 = "attack3";

    public readonly string ani_Attack4 = "attack4";

    public readonly string ani_Attack5 = "attack5";

    public readonly string ani_Hurt = "hurt";

    public readonly string ani_Die = "die";

    public Transform MTransform
    {
        get
        {
            // Unity's null check is also true for destroyed objects, so a stale cache is fetched
            // again.
            if (m_Transform == null)
            {
                m_Transform = base.transform;
            }
            return m_Transform;
        }
    }

    public CapsuleCollider MCollider
    {
        get
        {
            if (m_Collider == null)
            {
                // If there is no CapsuleCollider, the cache stays null and the lookup repeats on
                // every access.
                m_Collider = GetComponent<CapsuleCollider>();
            }
            return m_Collider;
        }
    }

    public Rigidbody MRigidbody
    {
        get
        {
            if (m_Rigidbody == null)
            {
                m_Rigidbody = GetComponent<Rigidbody>();
            }
            return m_Rigidbody;
        }
    }

    public Enemy_Direction MDirection
    {
        get
        {
            return m_Direction;
        }
        set
        {
            m_Direction = value;
            // Left is a −90° turn about y. Every other direction value is treated as right, at
            // +90°.
            if (m_Direction == Enemy_Direction.enemy_dir_left)
            {
                MTransform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            }
            else
            {
                MTransform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
            }
        }
    }

    public Enemy_Direction MDirectionNotRotate
    {
        get
        {
            return m_Direction;
        }
        set
        {
            m_Direction = value;
        }
    }

    public Animator MAnimator
    {
        get
        {
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            return m_Animator;
        }
    }
}
