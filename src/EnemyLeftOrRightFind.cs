/*
 * Drives a ground enemy that patrols left and right, spots the player with horizontal rays, and
 * then chases, attacks, waits and resumes chasing through the enemyAI state, which Update reads
 * each frame. Awake caches sibling components. Build must run before use, because it re-enables
 * everything the death routines switch off and records the scale that Flat and the death paths
 * restore. TakeDamage handles incoming hits: it rolls variance and criticals, pushes most enemies
 * into chasing, and hands off to Dead or a special AI at zero HP. Dead, BeatenUp and OnWrap all
 * set isDead, which stops both Update and further damage; the first two also notify LevelManager
 * and return the object to the enemy spawn pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyLeftOrRightFind : MonoBehaviour, ITakeDamage
{ 
    /// <summary>
    /// Time.time of the last attack trigger; zero means no attack yet, which lets doAttack fire at
    /// once.
    /// </summary>
    protected float attackStartTime;
    /// <summary>
    /// doIdle compares Time.time against this value plus iIdleTime to decide when to restore
    /// lastEnemyAI.
    /// </summary>
    protected float idleStartTime;
    public EnemyControll m_EnemyControll;
    public EnemyAIData m_EnemyAIData;
    public EnemySpeicalAI m_EnemySpeicalAI;
    public CapsuleCollider m_Collider;
    public Enemy_GROUND_AI enemyAI;
    /// <summary>
    /// State that doIdle restores when idling ends; doAttack writes the attack state here on each
    /// trigger.
    /// </summary>
    public Enemy_GROUND_AI lastEnemyAI;
    public Enemy_Type enemyType;
    protected Vector2 m_Speed;
    [SerializeField]
    protected GameObject m_Target;
    [SerializeField]
    protected GameObject m_EnemyTarget;
    /// <summary>
    /// Copy of the player's HP taken each frame; at zero or below, the chase states give up and
    /// return to normal.
    /// </summary>
    protected int hp;

    private AnimatorStateInfo stateInfo;
    public EnemyShoot m_Shoot;
    /// <summary>
    /// Compared against attackDistance in doTarget, doAttack and AttackCallBack; Build resets it to
    /// 99999, so while it holds that value the enemy counts as out of range.
    /// </summary>
    public float distance;
    [SerializeField]
    protected float patrolTime = 2f;
    public float distanceByPlayer = 1.5f;
    public bool specialAI;
    public bool isForceBattle;

    /// <summary>
    /// Aggro window opened by TakeDamage for 3 s, during which warningDistanceRate is 1.2; Update
    /// restores both rates to 1 when it expires.
    /// </summary>
    private bool underAttack;
    private float underAttackTime = 3f;

    /// <summary>
    /// While true, Update only counts freezeTime down, and when that reaches zero the animator
    /// speed goes back to 1.
    /// </summary>
    public bool freeze;
    public float freezeTime = 2f;

    private float waitTime = 0f;//移動到玩家做攻擊的way point

    private bool isBeatenUp;//是不是被撞飛
    private bool isFlat;//是不是被壓扁

    /// <summary>
    /// Y scale recorded in Build; Flat and the death routines rebuild the scale from it, uniformly
    /// on all three axes.
    /// </summary>
    private float originalY;//原始物件比例
    /// <summary>
    /// Sampled from 0 to 1 in Flat to grow the squashed height back; a value of 1 at the end
    /// restores full height.
    /// </summary>
    public AnimationCurve curve;

    public GameObject enemyShield;

    /// <summary>
    /// Caches sibling components once; Build and every state method assume these are present.
    /// </summary>
    void Awake()
    {
        m_EnemyControll = GetComponent<EnemyControll>();
        m_EnemyAIData = GetComponent<EnemyAIData>();
        m_EnemySpeicalAI = GetComponent<EnemySpeicalAI>();
        m_Shoot = GetComponent<EnemyShoot>();
        m_Collider = GetComponent<CapsuleCollider>();
    }

    /// <summary>
    /// Brings the enemy into play by switching back on the collider, animator, gravity, controller,
    /// special AI and Enemy layer that the death code turns off, and by clearing the timers. It
    /// must run before Flat or a death because originalY is captured here; it then targets the
    /// player and faces them.
    /// </summary>
    public void Build()
    {
        enabled = true;
        m_EnemyAIData.isDead = false;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        m_EnemyControll.MAnimator.enabled = true;
        m_Collider.enabled = true;
        m_EnemyControll.MRigidbody.useGravity = true;
        m_EnemyControll.enabled = true;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);

        m_EnemySpeicalAI.enabled = true;

        underAttack = false;
        // Zero here keeps Update's underAttack countdown inactive until TakeDamage sets it to 3.
        underAttackTime = 0f;

        freeze = false;
        freezeTime = 0f;
        m_EnemyControll.MAnimator.speed = 1f;

        distance = 99999f;
        isForceBattle = false;

        originalY = transform.localScale.y;

        // Starts with the player as target so CheckDirection can turn toward them straight away.
        m_Target = PlayerController.curPlayer.gameObject;
        CheckDirection();
        RotateLookAtTarget();
    }

    /// <summary>
    /// Runs the state machine once per frame after a chain of early exits: game not running, dead,
    /// frozen, tutorial guiding, flattened, or playing a hurt clip. The freeze countdown sits
    /// before the guide check, so a frozen enemy still thaws during guiding, while the underAttack
    /// timer below is skipped whenever any earlier exit fires.
    /// </summary>
    void Update()
    {
        stateInfo = m_EnemyControll.MAnimator.GetCurrentAnimatorStateInfo(0);
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver)
        {
            return;
        }

        if (m_EnemyAIData.isDead)
        {
            return;
        }

        if (freeze)
        {
            freezeTime -= Time.deltaTime;
            if (freezeTime <= 0f)
            {
                freeze = false;
                m_EnemyControll.MAnimator.speed = 1f;
            }
            return;
        }

        if (GameGuideManager.isGuiding)
        {
            return;
        }

        if (isFlat)
        {
            return;
        }

        // The hurt clips triggered by TakeDamage and BeatenUp pause all AI and movement until they
        // finish.
        if (stateInfo.IsName("hurt1") || stateInfo.IsName("hurt2"))
        {
            return;
        }

        hp = PlayerController.curPlayer.DataHp;

        if (m_EnemyControll != null && m_EnemyAIData != null)
        {
            stateInfo = m_EnemyControll.MAnimator.GetCurrentAnimatorStateInfo(0);
            // Normal: patrol, handle walls, then look for the player; a sighting switches to
            // target within the same frame.
            if (enemyAI == Enemy_GROUND_AI.enemy_walk_normal)
            {
                doNormal();
                CheckColliderWall();
                CheckFindTarget();
            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_target)
            {
                // Refreshes m_Target first, so losing sight of the player this frame sends the
                // enemy straight back to normal.
                CheckFindTarget();
                if (m_Target == null || hp <= 0)//target的對象消失了，改成nomal
                {
                    clearToNormal();
                }
                else if (m_EnemyTarget == null)
                {
                    // doTarget either walks toward the target or, once within attackDistance,
                    // switches to attack.
                    doTarget();
                }
                else
                {
                }

            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_attack)
            {
                CheckFindTarget();
                if (m_Target == null || hp <= 0)//target的對象消失了，改成nomal
                {
                    clearToNormal();
                }
                else
                {
                    doAttack();
                }
            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_idle)
            {
                // Idle and wait never call CheckFindTarget, so the player cannot be spotted in
                // these states.
                doIdle();
            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_wait)
            {
                doWait();
            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_speical)
            {
            }

        }

        // Expires the aggro window opened by TakeDamage. The greater-than-zero test keeps the
        // zeroed timer from Build from triggering anything.
        if (underAttack && underAttackTime > 0f)
        {
            underAttackTime -= Time.deltaTime;

            if (underAttackTime <= 0f)
            {
                underAttack = false;

                underAttackTime = 0f;
                m_EnemyAIData.movementSpeedRate = 1f;
                m_EnemyAIData.warningDistanceRate = 1f;
            }

        }

        // Animator attack speed drops to a third while isSlowDown is set and is 1 otherwise; this
        // runs every frame after the state logic.
        m_EnemyControll.MAnimator.SetFloat("atkspeed", m_EnemyAIData.isSlowDown ? 1f * 0.333f : 1f);
    }

    /// <summary>
    /// A player touching from above counts as a stomp: it flattens the enemy, deals the player's
    /// normal attack and calls Ignore on the player. For example, an enemy at y 0 with a collider 2
    /// tall needs the player at y 1 or higher; side contact does nothing here.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag.Equals("Player"))
        {
            if (PlayerController.curPlayer.invincible == false && PlayerController.curPlayer.specialInvincible == false && isFlat == false)
            {
                if (PlayerController.curPlayer.transform.position.y >= transform.position.y + m_Collider.bounds.size.y * 0.5f)
                {
                    StartCoroutine(Flat());
                    // Passing 0 as critical never crits, because the roll in TakeDamage runs from
                    // 1 to 100.
                    TakeDamage(gameObject, PlayerController.curPlayer.GetAttackByDamageType(DAMAGE_TYPE_ENUM.damage_type_normal), DAMAGE_TYPE_ENUM.damage_type_normal, 0);
                    PlayerController.curPlayer.Ignore();
                }
                else
                {

                }
            }
        }
    }

    /// <summary>
    /// Walks in the facing direction at MSpeedX; when called from doIdle the sign is inverted, so
    /// an idle enemy moves opposite to its facing.
    /// </summary>
    protected void doNormal()
    {
        m_EnemyControll.MAnimator.SetFloat(m_EnemyControll.ani_MoveSpeed, 1f);

        int horizonalValue = 1;
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left)
        {
            horizonalValue = -1;
        }
        if (enemyAI == Enemy_GROUND_AI.enemy_walk_idle)
        {
            horizonalValue *= -1;
        }
        m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * horizonalValue);

        // Enemies without these patrol settings also turn when patrolTime runs out or when the
        // below flag on the facing side is false, and then draw a fresh 2 to 3 second timer.
        if (m_EnemySpeicalAI.enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1 || m_EnemySpeicalAI.enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2)//完全撞牆之後才會掉頭
        {
            if ((m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft) || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight))
            {
                // Negating the enum's integer value flips direction, which works only when left
                // and right are stored as opposite numbers.
                m_EnemyControll.MDirection = (Enemy_Direction)((-1) * (int)m_EnemyControll.MDirection);
            }
        }
        else
        {
            patrolTime -= Time.deltaTime;
            if (patrolTime <= 0f || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft) || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight) || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeftBelow == false) || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRightBelow == false))
            {
                m_EnemyControll.MDirection = (Enemy_Direction)((-1) * (int)m_EnemyControll.MDirection);
                patrolTime = Random.Range(2f, 3f);
            }
        }


    }

    /// <summary>
    /// Faces the target, then either walks toward it or, once distance is within attackDistance,
    /// stops and switches to attack.
    /// </summary>
    protected void doTarget()
    {
        CheckDirection();
        RotateLookAtTarget();

        if (distance > m_EnemyAIData.attackDistance)
        {
            // Force is applied only in the idle or walk animation states, so an attack clip still
            // playing holds the enemy in place.
            if (stateInfo.IsName("idle") || stateInfo.IsName("walk"))
            {
                m_EnemyControll.MAnimator.SetFloat(m_EnemyControll.ani_MoveSpeed, 1f);

                int temp = 1;
                if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left)
                {
                    temp = -1;
                }
                m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * temp);
            }
        }
        else
        {
            m_EnemyControll.MAnimator.SetFloat(m_EnemyControll.ani_MoveSpeed, 0f);
            clearToAttack();
        }
    }

    /// <summary>
    /// Leaves attack through the wait state when the target is out of range, or when the enemy is
    /// pressed against a wall on its facing side while the target is level with it or behind it.
    /// Otherwise it fires the attack trigger once every attackSpeed seconds.
    /// </summary>
    protected void doAttack()
    {
        CheckDirection();
        RotateLookAtTarget();

        if (distance > m_EnemyAIData.attackDistance || (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft && m_Target.transform.position.x >= transform.position.x || m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight && m_Target.transform.position.x <= transform.position.x))
        {
            clearToTarget();
        }
        else if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.attackSpeed)
        {

            m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Attack);
            attackStartTime = Time.time;
            lastEnemyAI = Enemy_GROUND_AI.enemy_walk_attack;
        }
    }

    /// <summary>
    /// Moves like normal, but mirrored, until iIdleTime has passed since idleStartTime, then
    /// returns to lastEnemyAI.
    /// </summary>
    protected void doIdle()
    {
        if (Time.time - idleStartTime >= m_EnemyAIData.iIdleTime)
        {
            enemyAI = lastEnemyAI;
        }
        else
        {
            doNormal();
            RotateLookAtTarget();
        }

    }

    /// <summary>
    /// Stands still for the random 0.5 to 1.5 s that clearToTarget set, then resumes chasing.
    /// </summary>
    protected void doWait()
    {
        m_EnemyControll.MAnimator.SetFloat(m_EnemyControll.ani_MoveSpeed, 0f);
        waitTime -= Time.deltaTime;
        if (waitTime <= 0f)
        {
            enemyAI = Enemy_GROUND_AI.enemy_walk_target;
        }
    }

    /// <summary>
    /// On contact with a wall on the facing side, sets MDirectionNotRotate to the other side, then
    /// reapplies the yaw from MDirection.
    /// </summary>
    protected void CheckColliderWall()
    {
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft)
        {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
        }
        else if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight)
        {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
        }

        RotateLookAtTarget();
    }

    /// <summary>
    /// Decides whether the player is the target. Patrol1 targets by height alone, Patrol2 never
    /// targets, and other enemies need the player within 0.5 units of their height plus a ray hit
    /// to the left or right.
    /// </summary>
    protected void CheckFindTarget()//玩家怪物以左右方式碰撞
    {
        // The && binds before ||, so isForceBattle forces a chase even outside ForceMoving and
        // even for Patrol2.
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving && m_EnemySpeicalAI.enemySpeicalAI != Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2 || isForceBattle)
        {
            m_Target = PlayerController.curPlayer.gameObject;
            enemyAI = Enemy_GROUND_AI.enemy_walk_target;
            return;
        }

        if (m_EnemySpeicalAI.enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1)
        {
            // This local hides the distance field, so the field is left unchanged.
            float distance = Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y);
            if (distance < 0.5f)
            {
                m_Target = PlayerController.curPlayer.gameObject;
                enemyAI = Enemy_GROUND_AI.enemy_walk_target;
            }
            else
            {
                m_Target = null;
            }

            return;
        }
        else if (m_EnemySpeicalAI.enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2)
        {
            m_Target = null;
            return;
        }

        float tempDistance = Mathf.Abs(PlayerController.curPlayer.transform.position.y - transform.position.y);
        if (tempDistance >= 0.5f)
        {
            m_Target = null;
        }
        else
        {
            bool isFind = false;
            //用射線檢查玩家是不是走進自己的視野裡面

            LayerMask layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Object");

            // Rays start 0.1 above the feet at the collider's x and at the player's z, so a
            // difference in depth does not make them miss.
            Vector3 v = m_EnemyControll.GetColliderCenter();
            v.y = transform.position.y + 0.1f;
            v.z = PlayerController.curPlayer.transform.position.z;
            float warningDistance = 0f;
            // Range depends on state: normal uses warningDistance times warningDistanceRate, and
            // chasing multiplies that by 5. For example, 4 at rate 1.2 after a hit gives 4.8 while
            // patrolling and 24 while chasing.
            if (enemyAI == Enemy_GROUND_AI.enemy_walk_normal)
            {
                warningDistance = m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate;
            }
            else if (enemyAI == Enemy_GROUND_AI.enemy_walk_target || enemyAI == Enemy_GROUND_AI.enemy_walk_attack)
            {
                warningDistance = m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate * 5f;
            }

            HitBox hit = GeneralFunction.DrawDebugRay(v, Vector3.left, warningDistance, layerMask, true, Color.green);
            if (hit != null && hit.value.tag.Equals("Player"))
            {
                isFind = true;
                m_Target = PlayerController.curPlayer.gameObject;
                enemyAI = Enemy_GROUND_AI.enemy_walk_target;
            }

            HitBox hit2 = GeneralFunction.DrawDebugRay(v, Vector3.right, warningDistance, layerMask, true, Color.red);
            if (hit2 != null && hit2.value.tag.Equals("Player"))
            {
                isFind = true;
                m_Target = PlayerController.curPlayer.gameObject;
                enemyAI = Enemy_GROUND_AI.enemy_walk_target;
            }

            // No hit on either side drops the target, and the chase states then return to normal
            // in Update.
            if (!isFind)
            {
                m_Target = null;
            }
        }


    }

    /// <summary>
    /// Clears both targets and returns to patrol.
    /// </summary>
    private void clearToNormal()
    {
        m_Target = null;
        m_EnemyTarget = null;
        enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
    }

    private void clearToAttack()
    {
        enemyAI = Enemy_GROUND_AI.enemy_walk_attack;
    }

    private void clearToTarget()
    {
        waitTime = Random.Range(0.5f, 1.5f);
        enemyAI = Enemy_GROUND_AI.enemy_walk_wait;
    }

    //Attack Animation Callback
    public void AttackCallBack()
    {
        // Melee damage lands only if a target remains within attackDistance when this animation
        // event fires; ranged attacks always fire through EnemyShoot.
        GameAudioManager.PlayBGM("enemy_melee_attack");
        if (m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_melee)
        {
            if (m_Target != null && distance <= m_EnemyAIData.attackDistance)
            {
                DamagePlayer();
            }
        }
        else if (m_EnemyAIData.attackType == Enemy_AttackType_Enum.enemy_attacktype_remote)
        {
            m_Shoot.Shoot(m_EnemyControll);
        }
    }

    public void AttackFinishCallBack()
    {

    }

    /// <summary>
    /// Ignores hits while dead, at zero HP, while isCreate is set, or while invincible, when it
    /// shows a 0 instead. Otherwise it scales the damage, rolls a critical, applies it, shows the
    /// number, and may start aggro, a hurt reaction, a turn toward the player, a death or a special
    /// AI.
    /// </summary>
    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical)
    {
        if (m_EnemyAIData.isDead)
        {
            return;
        }

        if (m_EnemyAIData.DataHp <= 0)
        {
            return;
        }

        if (m_EnemyAIData.isCreate)
        {
            return;
        }

        if (m_EnemyAIData.invincible)
        {
            FontCreate.Instance.ShowNumber(0, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject, 1f);
            return;
        }

        // Truncating cast after a 0.8 to 1.2 factor: 100 incoming damage becomes 80 to 120.
        damage = (int)(damage * Random.Range(0.8f, 1.2f));
        // Keeps the incoming type, because a critical overwrites damageType while the kick
        // knockback below must still apply.
        DAMAGE_TYPE_ENUM temp = damageType;
        // The roll is 1 to 100 inclusive, so critical acts as a percent chance: critical 25
        // doubles damage on rolls 1 to 25.
        int percentage = Random.Range(1, 100 + 1);
        if (percentage <= critical)
        {
            damage *= 2;
            damageType = DAMAGE_TYPE_ENUM.damage_type_critical;
        }

        m_EnemyAIData.Damage(damage);

        LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
        // Kick hits use the normal number style; any type other than these four shows no number.
        if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal || damageType == DAMAGE_TYPE_ENUM.damage_type_kick)
        {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject, 1f);
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
        {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, gameObject, 1f);
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical)
        {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, gameObject, 1f);
        }


        StartCoroutine(m_EnemyAIData.OnHurt());

        // The listed type and special-AI pairs skip the aggro response; every other enemy turns to
        // chase the player with the 3 s underAttack window and the 1.2 warning range.
        if (enemyType == Enemy_Type.enemy_type1 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2
                || enemyType == Enemy_Type.enemy_type1 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3
                || enemyType == Enemy_Type.enemy_type4 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1
                || enemyType == Enemy_Type.enemy_type4 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2
                || enemyType == Enemy_Type.enemy_type4 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3
                || enemyType == Enemy_Type.enemy_type5 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2
                || enemyType == Enemy_Type.enemy_type7 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1
                || enemyType == Enemy_Type.enemy_type9 && (m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 || m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
                || enemyType == Enemy_Type.enemy_type10 && (m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 || m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 || m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3))
        {

        }
        else
        {
            underAttack = true;
            underAttackTime = 3f;
            m_EnemyAIData.movementSpeedRate = 1f;
            m_EnemyAIData.warningDistanceRate = 1.2f;

            m_Target = PlayerController.curPlayer.gameObject;
            enemyAI = Enemy_GROUND_AI.enemy_walk_target;

        }

        //恐龍的speicalAI1是特別設定
        if (enemyType == Enemy_Type.enemy_type5 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            // Float division gives the HP fraction, where integer division would give 0 for 20 /
            // 100. For example, 20 of 100 HP is 0.2, which calls SpeicalAI1.
            if ((float)m_EnemyAIData.DataHp / (float)m_EnemyAIData.DataMaxHp <= 0.2f)
            {
                m_EnemySpeicalAI.SpeicalAI1();
            }
        }

        if (name.Contains("Enemy17") == false && isFlat == false)
        {
            // Integer Random.Range excludes the upper bound, so this picks hurt1 or hurt2, the
            // states on which Update pauses.
            m_EnemyControll.MAnimator.SetTrigger("hurt" + Random.Range(1, 3));
            GameAudioManager.PlayBGM("enemy_hurt");
        }
        // Faces the player whatever the previous facing was, which also sets the direction the
        // knockback below uses.
        m_EnemyControll.MDirection = (PlayerController.curPlayer.transform.position.x >= transform.position.x) ? Enemy_Direction.enemy_dir_right : Enemy_Direction.enemy_dir_left;
        RotateLookAtTarget();



        // The hit effect prefab name is built from the player's character id; id 2 spawns none.
        if (UIManager.playerInfo.characterid != 2)
        {
            UIManager.playerSpawnPool.Spawn("Pig" + UIManager.playerInfo.characterid + "AttackHurtEffect", m_EnemyAIData.center.position, Quaternion.identity);
        }

        // At zero HP a kick launches the body up and away from the player before dying, and type3
        // with AIType1 hands off to SpeicalAI1 instead of Dead. A kick that does not kill pushes
        // the enemy away with 300 force.
        if (m_EnemyAIData.DataHp <= 0)
        {
            if (temp == DAMAGE_TYPE_ENUM.damage_type_kick)
            {
                m_EnemyControll.MRigidbody.AddForce(m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left ? new Vector3(500, 500, 0) : new Vector3(-500, 500, 0));
                Dead();
            }
            else if (enemyType == Enemy_Type.enemy_type3 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
            {
                m_EnemySpeicalAI.SpeicalAI1();
            }
            else
            {
                Dead();
            }
        }
        else
        {
            if (temp == DAMAGE_TYPE_ENUM.damage_type_kick)
            {
                m_EnemyControll.MRigidbody.AddForce(m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left ? Vector3.right * 300f : Vector3.right * (-300f));
            }
        }


    }

    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge)
    {

    }

    /// <summary>
    /// Clears velocity, then applies the player's requested reaction: an impulse of 2.5 along the
    /// player's facing if needBeatBack, otherwise 5 upward if needBeatUp.
    /// </summary>
    public void HurtCallBack()
    {
        m_EnemyControll.MRigidbody.velocity = Vector3.zero;
        if (PlayerController.curPlayer.needBeatBack)
        {
            m_EnemyControll.MRigidbody.AddForce(Vector3.right * (int)PlayerController.curPlayer.curDirection * 2.5f, ForceMode.Impulse);
        }
        else if (PlayerController.curPlayer.needBeatUp)
        {
            m_EnemyControll.MRigidbody.AddForce(Vector3.up * 5f, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Invincibility is checked on the current player, but damage goes to the PlayerController on
    /// m_Target with canDodge true and the enemy's own attack and critical values.
    /// </summary>
    private void DamagePlayer()
    {
        if (m_Target != null)
        {
            if (PlayerController.curPlayer.invincible == false && PlayerController.curPlayer.specialInvincible == false)
            {

                m_Target.GetComponent<PlayerController>().TakeDamage(gameObject, m_EnemyAIData.DataAttack, DAMAGE_TYPE_ENUM.damage_type_enemy, m_EnemyAIData.DataCritical, true);
            }


        }
    }

	///<summary>檢查玩家與自己的位置，翻轉朝向</summary>
	public void CheckDirection()
	{
		// A null target changes nothing; a target at exactly the same x counts as being on the
		// right.
		if (m_Target)
		{
			float targetX = m_Target.transform.position.x;
			float m_X = transform.position.x;

			if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left)
			{
				if (targetX >= m_X)
				{
					m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
				}
			}
			else if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right)
			{
				if (targetX < m_X)
				{
					m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
				}
			}
		}


	}

    /// <summary>
    /// Sets the model yaw from MDirection: -120 or 120 for most enemies, -90 or 90 for names
    /// containing Enemy5, Enemy15 or Enemy27, and -80 or 100 for Enemy16 or Enemy17, matched by
    /// substring of the object name.
    /// </summary>
    public void RotateLookAtTarget()
    {
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left)
        { //正常左移
            if (name.Contains("Enemy5") || name.Contains("Enemy15") || name.Contains("Enemy27"))
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, -90f, 0f);//異常
            }
            else if (name.Contains("Enemy16") || name.Contains("Enemy17"))
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, -80f, 0f);//異常
            }
            else
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, -120f, 0f);//正常  
            }
        }
        else
        {//左右反轉
            if (name.Contains("Enemy5") || name.Contains("Enemy15") || name.Contains("Enemy27"))
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, 90f, 0f);
            }
            else if (name.Contains("Enemy16") || name.Contains("Enemy17"))
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, 100f, 0f);
            }
            else
            {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0f, 120f, 0f);
            }
        }
    }

    /// <summary>
    /// Takes the enemy out of play without the death sequence: it releases the player's lock-on,
    /// parks the state in special so Update runs no branch, freezes physics and sets isDead so
    /// damage is ignored.
    /// </summary>
    public void OnWrap()//掉入鎩釣機
    {
        if (PlayerController.curPlayer.target == this.transform)
        {
            PlayerController.curPlayer.target = null;
        }

        enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
        m_EnemyControll.MRigidbody.useGravity = false;
        m_EnemyControll.MRigidbody.isKinematic = true;
        m_EnemyAIData.isDead = true;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);
        gameObject.layer = LayerMask.NameToLayer("Object");
    }

    /// <summary>
    /// Runs DeadYield as a coroutine on this object.
    /// </summary>
    public void Dead()
    {
        StartCoroutine(DeadYield());
    }

    /// <summary>
    /// Sets isDead first so Update and TakeDamage stop. Then it turns any ad marker into a chest,
    /// undoes freeze and flattening, lets the body fall with the die animation, moves to the Object
    /// layer, leaves LevelManager's list and informs any active battle or challenge trigger. After
    /// dieTime it plays effects, plus an explosion for the bomb type, and 0.25 s later disables the
    /// animator and controller and despawns.
    /// </summary>
    public IEnumerator DeadYield()
    {
        if (PlayerController.curPlayer.target == this.transform)
        {
            PlayerController.curPlayer.target = null;
        }

        m_EnemyAIData.isDead = true;

        if (m_EnemyAIData.ad)
        {
            // The chest spawns at the marker's x and y; the marker is then despawned and cleared
            // so a later death path skips this block.
            UIManager.enemySpawnPool.Spawn("ADChest", new Vector2(m_EnemyAIData.ad.position.x, m_EnemyAIData.ad.position.y), Quaternion.identity).GetComponent<ADChest>().Play();
            m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
            UIManager.enemySpawnPool.Despawn(m_EnemyAIData.ad);
            m_EnemyAIData.ad = null;
        }

        freeze = false;
        freezeTime = 0f;
        // Restores the scale that Flat may have squashed, using originalY from Build.
        transform.localScale = Vector3.one * originalY;
        m_EnemyControll.MAnimator.speed = 1f;
        m_EnemyControll.MRigidbody.useGravity = true;
        m_EnemyControll.MRigidbody.isKinematic = false;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Die);

        enemyShield.SetActive(false);

        if (GetComponent<EnemySpeicalAI>() != null)
        {
            GetComponent<EnemySpeicalAI>().enabled = false;
        }

        gameObject.layer = LayerMask.NameToLayer("Object");

        LevelManager.Instance.enemies.Remove(m_EnemyAIData);
        if (LevelManager.Instance.forceBattleTrigger != null)
        {
            LevelManager.Instance.forceBattleTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.forceMovingBattlerTrigger != null)
        {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_EXPChallenge)
        {
            LevelManager.Instance.sceneManager.challengeTrigger.KillEnemy(transform);
        }

        yield return new WaitForSeconds(m_EnemyAIData.dieTime);

        if (m_EnemyAIData.deadEffectName.Equals("Effect_EnemyDeath1"))
        {
            StartCoroutine(m_EnemyAIData.OnDead());
        }

        if (enemyType == Enemy_Type.enemy_type3 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)//自殺炸彈怪
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);

            Transform eboom = UIManager.enemySpawnPool.Spawn("Effect_Explosion");
            // The explosion deals twice DataAttack and sits 0.5 above the enemy.
            eboom.GetComponent<ExplosionEffect>().Build(m_EnemyAIData.DataAttack * 2, 1f, false);
            eboom.transform.position = transform.position + Vector3.up * 0.5f;
        }

        GameAudioManager.PlayBGM("enemy_dead");

        Transform temp = UIManager.enemySpawnPool.Spawn(m_EnemyAIData.deadEffectName);
        if (m_EnemyAIData.deadPos)
        {
            temp.transform.position = m_EnemyAIData.deadPos.position;
        }
        else
        {
            temp.transform.position = transform.position;
        }

        if (enemyType == Enemy_Type.enemy_type6 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)//龜殼射彈擋
        {
            m_EnemySpeicalAI.SpeicalAI1();
        }
        yield return new WaitForSeconds(0.25f);

        m_EnemyControll.MAnimator.enabled = false;
        m_EnemyControll.enabled = false;
        if (enemyType == Enemy_Type.enemy_type10)
        {
            GetComponent<Enemy10>().trigger.SetActive(false);
        }
        UIManager.enemySpawnPool.Despawn(transform);
    }

    /// <summary>
    /// Launches the enemy upward with gravity off and a hurt clip, then after 0.35 s runs the same
    /// teardown as DeadYield, without the die trigger, the physics reset or the dieTime wait.
    /// isBeatenUp blocks overlapping runs and isFlat blocks it entirely.
    /// </summary>
    public IEnumerator BeatenUp()
    {
        if (isFlat)
        {
            yield break;
        }

        if (isBeatenUp)
        {
            yield break;
        }

        isBeatenUp = true;

        m_EnemyControll.MRigidbody.velocity = Vector3.zero;
        m_EnemyControll.MRigidbody.AddForce(Vector3.up * 10f, ForceMode.Impulse);
        m_EnemyControll.MRigidbody.useGravity = false;
        if (name.Contains("Enemy17") == false)
        {
            m_EnemyControll.MAnimator.SetTrigger("hurt" + Random.Range(1, 3));
            GameAudioManager.PlayBGM("enemy_hurt");
        }

        yield return new WaitForSeconds(0.35f);
        isBeatenUp = false;
        
        if (PlayerController.curPlayer.target == this.transform)
        {
            PlayerController.curPlayer.target = null;
        }

        m_EnemyAIData.isDead = true;

        if (m_EnemyAIData.ad)
        {
            UIManager.enemySpawnPool.Spawn("ADChest", new Vector2(m_EnemyAIData.ad.position.x, m_EnemyAIData.ad.position.y), Quaternion.identity).GetComponent<ADChest>().Play();
            m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
            UIManager.enemySpawnPool.Despawn(m_EnemyAIData.ad);
            m_EnemyAIData.ad = null;
        }

        freeze = false;
        freezeTime = 0f;
        transform.localScale = Vector3.one * originalY;
        m_EnemyControll.MAnimator.speed = 1f;

        enemyShield.SetActive(false);

        if (GetComponent<EnemySpeicalAI>() != null)
        {
            GetComponent<EnemySpeicalAI>().enabled = false;
        }

        gameObject.layer = LayerMask.NameToLayer("Object");

        LevelManager.Instance.enemies.Remove(m_EnemyAIData);
        if (LevelManager.Instance.forceBattleTrigger != null)
        {
            LevelManager.Instance.forceBattleTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.forceMovingBattlerTrigger != null)
        {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_EXPChallenge)
        {
            LevelManager.Instance.sceneManager.challengeTrigger.KillEnemy(transform);
        }

        if (m_EnemyAIData.deadEffectName.Equals("Effect_EnemyDeath1"))
        {
            StartCoroutine(m_EnemyAIData.OnDead());
        }

        if (enemyType == Enemy_Type.enemy_type3 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)//自殺炸彈怪
        {
            LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);

            Transform eboom = UIManager.enemySpawnPool.Spawn("Effect_Explosion");
            eboom.GetComponent<ExplosionEffect>().Build(m_EnemyAIData.DataAttack * 2, 1f, false);
            eboom.transform.position = transform.position + Vector3.up * 0.5f;
        }

        GameAudioManager.PlayBGM("enemy_dead");

        Transform temp = UIManager.enemySpawnPool.Spawn(m_EnemyAIData.deadEffectName);
        if (m_EnemyAIData.deadPos)
        {
            temp.transform.position = m_EnemyAIData.deadPos.position;
        }
        else
        {
            temp.transform.position = transform.position;
        }

        if (enemyType == Enemy_Type.enemy_type6 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)//龜殼射彈擋
        {
            m_EnemySpeicalAI.SpeicalAI1();
        }
        yield return new WaitForSeconds(0.25f);

        m_EnemyControll.MAnimator.enabled = false;
        m_EnemyControll.enabled = false;
        if (enemyType == Enemy_Type.enemy_type10)
        {
            GetComponent<Enemy10>().trigger.SetActive(false);
        }
        UIManager.enemySpawnPool.Despawn(transform);
    }

    /// <summary>
    /// Squashes the Y scale to half for 0.25 s, grows it back over 0.25 s along curve, then snaps
    /// to full scale. For example, originalY 1 gives Y 0.5, then 0.5 + 0.5 × curve(t), reaching 1
    /// if curve(1) is 1. While isFlat is set, Update skips the AI, TakeDamage skips the hurt
    /// trigger and further stomps are ignored.
    /// </summary>
    public IEnumerator Flat()
    {
        if (isFlat)
        {
            yield break;
        }

        isFlat = true;

        float tempY = originalY / 2f;
        this.transform.localScale = new Vector3(originalY, originalY / 2f, originalY);
        yield return new WaitForSeconds(0.25f);

        float startTime = Time.time;
        while (Time.time - startTime < 0.25f)
        {
            transform.localScale = new Vector3(originalY, tempY + tempY * curve.Evaluate((Time.time - startTime) / 0.25f), originalY);
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = Vector3.one * originalY;
        isFlat = false;
    }
}
