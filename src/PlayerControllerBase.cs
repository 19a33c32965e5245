/*
 * Base for player controllers, holding shared movement, facing, effect and shoot-point settings
 * plus the string names of animator states and parameters. Run, Attack, Slide and Skill are empty
 * virtual methods, so the base does nothing and each controller subclass supplies the behaviour.
 */
using UnityEngine;

public class PlayerControllerBase : MonoBehaviour
{
    [HideInInspector]
    public int curJumpCount;

    /// <summary>
    /// Static, so one value is shared by every player controller; it starts true.
    /// </summary>
    public static bool isShowByUI = true;

    public bool isDead;

    public RoleState roleState;

    [HideInInspector]
    public AnimatorStateInfo stateInfo;

    [HideInInspector]
    public Animator playerAnimator;

    [HideInInspector]
    public TweenScale playerTs;

    [HideInInspector]
    public TweenPosition playerTp;

    public Transform shadow;

    public float movementDrag;

    /// <summary>
    /// Default speeds are 0.1; values set on the component in the scene replace these.
    /// </summary>
    public float movementSpeed = 0.1f;

    public float attackingMovementSpeed = 0.1f;

    /// <summary>
    /// ADChest casts this to int to sign its launch impulse, so the enum's numeric values decide
    /// which way the chest flies.
    /// </summary>
    public PlayerDirection curDirection;

    public string normalBulletExplosionName;

    public string normalAttackEffectName;

    public string skillBulletExplosionName;

    /// <summary>
    /// Animator state names held as readonly strings so every controller uses the same spelling.
    /// </summary>
    public readonly string IdleState = "Idle";

    public readonly string SpecialIdleStartState = "SpecialIdle_Start";

    public readonly string SpecialIdleLoopState = "SpecialIdle_Loop";

    public readonly string SpecialIdleEndState = "SpecialIdle_End";

    public readonly string AttackState = "Attack";

    public readonly string RunState = "Run";

    public readonly string JumpStartState = "Jump_Start";

    public readonly string JumpFallState = "Jump_Fall";

    public readonly string JumpEndState = "Jump_End";

    public readonly string DoubleJumpState = "DoubleJump";

    public readonly string SkillState = "Skill";

    public readonly string SlashState = "Slash";

    public readonly string SquatingState = "Squat";

    public readonly string Attack1State = "Attack1";

    public readonly string Attack2State = "Attack2";

    public readonly string Attack3State = "Attack3";

    public readonly string Attack4State = "Attack4";

    public readonly string AttackJumpingState = "Attack_Jump";

    public Transform shootPos1;

    public Transform shootPos2;

    /// <summary>
    /// 待机参数
    /// </summary>
    public readonly string SpecialIdling = "IsSpecialIdle";

    /// <summary>
    /// Animator parameter names, grouped by action like the state names above; the strings are used
    /// exactly as written.
    /// </summary>
    public readonly string SpecialIdleEnd = "IsSpecialIdleEnd";

    public readonly string SpecialIdleStop = "SpecialIdleStop";

    /// <summary>
    /// 跑步参数
    /// </summary>
    public readonly string Running = "IsRunning";

    /// <summary>
    /// 蹲参数
    /// </summary>
    public readonly string Squating = "IsSquating";

    /// <summary>
    /// 跳参数
    /// </summary>
    public readonly string JumpingToRunning = "JumpingToRunning";

    public readonly string Jumping = "IsJumping";

    public readonly string JumpingEnd = "IsJumpingEnd";

    public readonly string DoubleJumping = "IsDoubleJumping";

    public readonly string DoubleJumpingEnd = "IsDoubleJumpingEnd";

    /// <summary>
    /// 技能参数
    /// </summary>
    public readonly string Skilling = "IsSkilling";

    /// <summary>
    /// 滑参数
    /// </summary>
    public readonly string Slashing = "IsSlashing";

    public readonly string Deading = "IsDeading";

    public readonly string Hurting = "IsHurting";

    public readonly string IsDebuff = "IsDebuff";

    public readonly string Recover = "Recover";

    public readonly string Reviceing = "Revice";

    public readonly string Attacking1 = "IsAttack1";

    public readonly string Attacking2 = "IsAttack2";

    public readonly string Attacking3 = "IsAttack3";

    public readonly string Attacking4 = "IsAttack4";

    public readonly string AttackingJumping = "IsAttackJumping";

    /// <summary>
    /// Empty in the base; a controller that does not override it ignores the call.
    /// </summary>
    public virtual void Run()
    {
    }

    public virtual void Attack()
    {
    }

    public virtual void Slide()
    {
    }

    public virtual void Skill()
    {
    }
}
