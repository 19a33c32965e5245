/*
 * Drives a boss enemy whose attacks come from subclass overrides: Build fetches the sibling
 * EnemyControll and EnemyAIData, targets the current player, resets to normal idle, faces the
 * given direction, then calls OnInit. The base handles damage and death, patrol movement that
 * turns where EnemyControll flags a blocked side, and facing helpers, all of which need Build to
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossAIBase : MonoBehaviour, ITakeDamage {
    protected float attackStartTime;

    public List<Transform> canBeAttackedPositions;

    [SerializeField]
    protected List<int> attackTypeList = new List<int>();

    [SerializeField]
    protected Boss_State_Enum currentState;

    [SerializeField]
    protected Boss_Phase_Enum currentPhase;

    [SerializeField]
    protected Boss_Action_Enum currentAction;

    [SerializeField]
    protected Boss_Direction_Enum currentDirection;

    protected EnemyControll enemyControll;

    protected EnemyAIData enemyAIData;

    protected PlayerController target;

    protected AnimatorStateInfo stateInfo;

    /// <summary>
    /// Local x distance per RunEvent call before scaling by movementRate; at rate 3 each call moves
    /// 0.15.
    /// </summary>
    [SerializeField]
    protected float movementSpeed = 0.05f;

    protected float idleTime = 2.5f;

    protected float idleStartTime;

    /// <summary>
    /// TakeDamage ignores every hit while this is false.
    /// </summary>
    public bool showUpIsDone = false;

    /// <summary>
    /// Components are fetched first because the idle trigger and RotateBoss use them; OnInit runs
    /// last so subclasses see the finished state.
    /// </summary>
    public void Build(Boss_Phase_Enum phase, Boss_Direction_Enum direction) {
        enemyControll = GetComponent<EnemyControll>();
        enemyAIData = GetComponent<EnemyAIData>();
        target = PlayerController.curPlayer;
        currentState = Boss_State_Enum.Stage_Normal;
        currentPhase = phase;
        currentDirection = direction;
        currentAction = Boss_Action_Enum.Idle;
        enemyControll.MAnimator.SetTrigger(enemyControll.ani_Idle);
        idleStartTime = Time.time;
        RotateBoss();
        OnInit();
    }

    protected virtual void OnInit() { }

    protected virtual void Attack1() { }

    protected virtual System.Collections.IEnumerator Attack1Yield() {
        yield return null;
    }

    protected virtual void Attack2() { }

    protected virtual System.Collections.IEnumerator Attack2Yield() {
        yield return null;
    }

    protected virtual void Attack3() { }

    protected virtual System.Collections.IEnumerator Attack3Yield() {
        yield return null;
    }

    protected virtual void Attack4() { }

    protected virtual System.Collections.IEnumerator Attack4Yield() {
        yield return null;
    }

    protected virtual void Attack5() { }

    protected virtual System.Collections.IEnumerator Attack5Yield() {
        yield return null;
    }

    /// <summary>
    /// Ignores hits before show-up and once HP is gone.
    /// </summary>
    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical) {
        if (!showUpIsDone)
            return;

        if (enemyAIData.DataHp <= 0)
            return;

        // A random factor from 0.8 to 1.2, truncated to int: 100 damage at factor 1.15 becomes
        // 115.
        damage = (int)(damage * Random.Range(0.8f, 1.2f));

        // The int Random.Range excludes its upper bound, so rate is 1 to 100 and critical is a
        // percent chance: 25 crits a quarter of the time.
        int rate = Random.Range(1, 101);

        if (rate <= critical) {
            damage *= 2;
            damageType = DAMAGE_TYPE_ENUM.damage_type_critical;
        }

        enemyAIData.Damage(damage);
        // Normal and kick share one font; any type besides the four checked shows no number but
        // still deals damage.
        if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal || damageType == DAMAGE_TYPE_ENUM.damage_type_kick) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, enemyAIData.center.gameObject, 2f);
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, enemyAIData.center.gameObject, 2f);
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, enemyAIData.center.gameObject, 2f);
        }
        MainGameUIManager.Instance.UpdateBossHp();
        StartCoroutine(enemyAIData.OnHurt());

        // Checked again after the hit so Dead runs on the blow that takes HP to zero or below; the
        // earlier check keeps later hits from calling it twice.
        if (enemyAIData.DataHp <= 0)
            Dead();
    }

    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge) {
    }

    /// <summary>
    /// Runs the OnDead hook first, then marks death, plays the die animation, removes the
    /// Rigidbody, disables the collider, blocks player input and hands LevelManager the win state.
    /// </summary>
    protected virtual void Dead() {
        OnDead();
        enemyAIData.isDead = true;
        enemyControll.MAnimator.SetTrigger(enemyControll.ani_Die);
        Destroy(GetComponent<Rigidbody>());
        enemyControll.MCollider.enabled = false;
        PlayerController.curPlayer.inputBlock = true;
        PlayerController.curPlayer.DoIdle();
        LevelManager.Instance.WaitTimeWin = 1f;
        LevelManager.Instance.GameState = Game_State_Enum.S_Win;
    }

    protected virtual void OnDead() { }

    /// <summary>
    /// In Attack4 the action stays and the rate is forced to 3 whatever is passed; any other
    /// non-patrol action switches to Patrol and sets the move speed parameter once, so repeated
    /// calls don't reset it.
    /// </summary>
    protected void Patrol(float movementRate = 1f) {
        if (currentAction == Boss_Action_Enum.Attack4) {
            movementRate = 3f;
        }
        else if (currentAction != Boss_Action_Enum.Patrol) {
            this.currentAction = Boss_Action_Enum.Patrol;
            enemyControll.MAnimator.SetFloat(enemyControll.ani_MoveSpeed, 1f);
        }
        RunEvent(movementRate);
    }

    /// <summary>
    /// Moves movementSpeed times movementRate along local x per call, negative when facing left; if
    /// the flag for the side it heads toward is set, it turns that call instead of moving.
    /// Direction Nothing stays still.
    /// </summary>
    protected virtual void RunEvent(float movementRate = 1f) {
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left) {
            if (enemyControll.m_ColliderLeft) {
                TurnAround();
            }
            else {
                this.transform.localPosition = this.transform.localPosition + new Vector3(-movementSpeed * movementRate, 0f, 0f);
            }
        }
        else if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right) {
            if (enemyControll.m_ColliderRight) {
                TurnAround();
            }
            else {
                this.transform.localPosition = this.transform.localPosition + new Vector3(movementSpeed * movementRate, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Left faces -90 degrees of yaw, right 90, and Nothing 180.
    /// </summary>
    protected virtual void RotateBoss() {
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left) {
            this.transform.localEulerAngles = Vector3.up * -90f;
        }
        else if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right) {
            this.transform.localEulerAngles = Vector3.up * 90f;
        }
        else {
            this.transform.localEulerAngles = Vector3.up * 180f;
        }
    }

    /// <summary>
    /// If both side flags are set, a left-facing boss flips right and then back left within one
    /// call.
    /// </summary>
    protected virtual void TurnAround() {
        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Left && enemyControll.m_ColliderLeft) {
            this.currentDirection = Boss_Direction_Enum.Boss_Direction_Right;
            RotateBoss();
        }

        if (currentDirection == Boss_Direction_Enum.Boss_Direction_Right && enemyControll.m_ColliderRight) {
            this.currentDirection = Boss_Direction_Enum.Boss_Direction_Left;
            RotateBoss();
        }
    }

    /// <summary>
    /// Faces the player by world x, a tie counting as right; it sets the angles itself rather than
    /// calling RotateBoss.
    /// </summary>
    protected virtual void TurnAroundForwardPlayer() {
        if (this.transform.position.x <= PlayerController.curPlayer.transform.position.x) {
            this.currentDirection = Boss_Direction_Enum.Boss_Direction_Right;
            this.transform.localEulerAngles = Vector3.up * 90f;
        }

        if (this.transform.position.x > PlayerController.curPlayer.transform.position.x) {
            this.currentDirection = Boss_Direction_Enum.Boss_Direction_Left;
            this.transform.localEulerAngles = Vector3.up * -90f;
        }
    }

    public enum Boss_State_Enum {
        Nothing = 0,
        Stage_Normal = 1,
        Stage_Fury = 2
    }

    public enum Boss_Phase_Enum {
        Nothing = 0,
        Phase_1 = 1,
        Phase_2 = 2,
        Phase_3 = 3,
        Phase_4 = 4,
        Phase_5 = 5
    }

    public enum Boss_Action_Enum {
        Nothing = 0,
        Idle = 1,
        Move = 2,
        Attack1 = 3,
        Attack2 = 4,
        Attack3 = 5,
        Attack4 = 6,
        Attack5 = 7,
        Patrol = 8,
        Wait = 9,
        Dead = 10,
        Reload = 11
    }

    public enum Boss_Direction_Enum {
        Nothing = 0,
        Boss_Direction_Left = -1,
        Boss_Direction_Right = 1
    }
}
