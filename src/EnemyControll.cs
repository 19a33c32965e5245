/*
 * Senses an enemy's surroundings with raycasts each physics step and moves it by shifting its
 * local position. FixedUpdate clears six contact flags and then sets them from rays cast down from
 * three points and out to both sides, so any AI script reading the flags sees only the current
 * step's hits. The movement helpers scale a requested step by the enemy's speed rate, halve it
 * while slowed, and multiply by Time.timeScale. Speed data comes from a lazily cached EnemyAIData
 * on the same object.
 */
using UnityEngine;

public class EnemyControll : EnemyComponent {
    /// <summary>
    /// Contact flags rebuilt every FixedUpdate; other scripts read them, for example to turn around
    /// or climb when a side is blocked. m_ColliderAbove is cleared by Reset but never set here.
    /// </summary>
    public bool m_ColliderBelow;
    public bool m_ColliderLeft;
    public bool m_ColliderRight;
    public bool m_ColliderAbove;
    public bool m_ColliderLeftBelow;
    public bool m_ColliderRightBelow;

    /// <summary>
    /// Mask for the downward rays and for the boss side rays; other enemies build their own side
    /// mask instead.
    /// </summary>
    public LayerMask layer;

    /// <summary>
    /// Extra reach added to every ray past the collider's half height (down) or full width
    /// (sideways).
    /// </summary>
    private float m_RayOffSet = 0.25f;

    protected EnemyAIData m_EnemyAIData;
    /// <summary>
    /// Looks up EnemyAIData on first access and caches it in m_EnemyAIData, which the force methods
    /// also read directly.
    /// </summary>
    public EnemyAIData MEnemyData {
        get {
            if (m_EnemyAIData == null)
                m_EnemyAIData = GetComponent<EnemyAIData>();
            return m_EnemyAIData;
        }
    }

    /// <summary>
    /// Reset must run first so a flag set in an earlier step is dropped once nothing is touching
    /// that side.
    /// </summary>
    protected virtual void FixedUpdate() {
        Reset();
        CheckRayToBelow();
        CheckRayToSide();
    }

    /// <summary>
    /// Casts three downward rays from the raised center point and from half the collider width to
    /// its left and right. With height 2 the origin sits 0.2 above the pivot and each ray is 1.25
    /// long, so it ends 1.05 below the pivot. A non-null result counts as a hit.
    /// </summary>
    protected void CheckRayToBelow() {
        float distance = MCollider.bounds.size.y;
        Vector3 position = GetColliderCenter();
        Vector3 firstPosition = position;
        Vector3 secondPosition = position - new Vector3(MCollider.bounds.size.x / 2, 0, 0);
        Vector3 thirdPosition = position + new Vector3(MCollider.bounds.size.x / 2, 0, 0);

        var hitBoxMain = GeneralFunction.DrawDebugRay(firstPosition,
                                                    -Vector3.up,
                                                    distance * 0.5f + m_RayOffSet,
                                                    layer,
                                                    true,
                                                    Color.white);
        if (hitBoxMain != null) {
            m_ColliderBelow = true;
        }
        var hitBoxLeftBelow = GeneralFunction.DrawDebugRay(secondPosition, 
                                                        -Vector3.up, 
                                                        distance * 0.5f + m_RayOffSet, 
                                                        layer,
                                                        true,
                                                        Color.white);
        if (hitBoxLeftBelow != null) {
            m_ColliderLeftBelow = true;
        }
        var hitBoxRightBelow = GeneralFunction.DrawDebugRay(thirdPosition,
                                                            -Vector3.up,
                                                            distance * 0.5f + m_RayOffSet,
                                                            layer,
                                                            true,
                                                            Color.white);
        if (hitBoxRightBelow != null) {
            m_ColliderRightBelow = true;
        }
    }

    /// <summary>
    /// Side rays start at the same raised center and reach the collider's full width plus the
    /// offset. Objects named with "Boss" use the inspector mask and count any hit; others use a
    /// Wall and Terrain mask and also test the hit object's layer and tag.
    /// </summary>
    protected void CheckRayToSide() {
        float distance = MCollider.bounds.size.x;
        Vector3 position = GetColliderCenter();
        Vector3 firstPosition = position;
        if (name.Contains("Boss")) {
            var hitBoxLeft = GeneralFunction.DrawDebugRay(firstPosition,
                                                        -Vector3.right,
                                                        distance + m_RayOffSet,
                                                        layer,
                                                        true,
                                                        Color.white);
            m_ColliderLeft = hitBoxLeft != null ? true : false;
            var hitBoxRight = GeneralFunction.DrawDebugRay(firstPosition,
                                                        Vector3.right,
                                                        distance + m_RayOffSet,
                                                        layer,
                                                        true,
                                                        Color.white);
            m_ColliderRight = hitBoxRight != null ? true : false;
        }
        else {
            // This local mask hides the layer field for the rest of this branch.
            LayerMask layer = (1 << LayerMask.NameToLayer("Wall")) | (1 << LayerMask.NameToLayer("Terrain"));
            var hitBoxLeft = GeneralFunction.DrawDebugRay(firstPosition,
                                                        -Vector3.right,
                                                        distance + m_RayOffSet,
                                                        layer,
                                                        true,
                                                        Color.white);
            m_ColliderLeft = hitBoxLeft != null && ((hitBoxLeft.layer.Equals("Terrain") && hitBoxLeft.tag.Equals("Wall")) || hitBoxLeft.layer.Equals("Wall"));
            var hitBoxRight = GeneralFunction.DrawDebugRay(firstPosition,
                                                        Vector3.right,
                                                        distance + m_RayOffSet,
                                                        layer,
                                                        true,
                                                        Color.white);
            m_ColliderRight = hitBoxRight != null && ((hitBoxRight.layer.Equals("Terrain") && hitBoxRight.tag.Equals("Wall")) || hitBoxRight.layer.Equals("Wall"));
        }
    }

    /// <summary>
    /// Lifts the transform position by a tenth of the collider height, so ray origins start inside
    /// the body rather than at its pivot.
    /// </summary>
    public Vector3 GetColliderCenter() {
        Vector3 position = MTransform.position;
        float height = MCollider.bounds.size.y;
        position.y += height * 0.1f;
        return position;
    }

    protected virtual void Reset() {
        m_ColliderBelow = false;
        m_ColliderLeft = false;
        m_ColliderRight = false;
        m_ColliderAbove = false;
        m_ColliderLeftBelow = false;
        m_ColliderRightBelow = false;
    }

    public void VerticalForce(float force) {
        // MEnemyData is evaluated before m_EnemyAIData is read, so the cache is filled first.
        // Example: force 0.1, rate 1, slowed, timeScale 1 moves 0.05 per call.
        transform.localPosition += new Vector3(0, force * MEnemyData.movementSpeedRate * (m_EnemyAIData.isSlowDown ? 0.5f : 1.0f), 0) * Time.timeScale;
    }

    public void HorizonalForce(float force) {
        transform.localPosition += new Vector3(force * MEnemyData.movementSpeedRate * (m_EnemyAIData.isSlowDown ? 0.5f : 1.0f), 0, 0) * Time.timeScale;
    }

    public void ClearForce() {
        // Only zeroes rigidbody velocity; the position shifts made by the force methods are not
        // velocity-based.
        MRigidbody.velocity = Vector3.zero;
    }
}
