/*
 * Holds the hero's stats, movement and hit handling for a level. Build must run first: until it
 * sets data, Update does nothing and TakeDamage ignores hits. Update runs each frame and reads the
 * state that the Input methods set (joystick, attacking, slashEndTime) to set the velocity, fire
 * shots and reset the combo. All HP changes go through DataHp, which clamps them, and each one is
 * pushed to the HUD bar. Dead pauses the level; Revive resumes it and gives three seconds of
 * invincibility.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The hero in a level: the HUD's inputs move, jump, attack (Bullet2, with Bullet3 as every
/// fourth shot of a combo), use the skill (PlayerSkillEffect) and slash; it takes damage with
/// defence, dodge and critical (GeneralFunction's rules), and on death asks for a revive.
/// </summary>
public class PlayerController : PlayerControllerBase, ITakeDamage
{
    /// <summary>
    /// TakeDamage sets DebuffType_Hurt on every hit the hero survives.
    /// </summary>
    public enum DebuffType
    {
        DebuffType_None,
        DebuffType_Hurt
    }

    /// <summary>
    /// Set by Build, so it is the hero built last.
    /// </summary>
    public static PlayerController curPlayer;

    public Transform target;

    /// <summary>
    /// True only while CameraMoveToBossPosYield is waiting.
    /// </summary>
    public bool inputBlock;

    public bool skillBlock;

    public bool slashBlock;

    public bool invincible;

    /// <summary>
    /// This is kept apart from invincible because InvincibleYield clears only its own flag. A short
    /// hurt or slash window ending therefore leaves a timed special invincibility in place.
    /// </summary>
    public bool specialInvincible;

    public bool needBeatUp;

    /// <summary>
    /// Set when a slash starts; Update clears it on the first frame after the dash ends.
    /// </summary>
    public bool needBeatBack;

    public DebuffType curDebuffType;

    /// <summary>
    /// These rates scale the stats each time they are read; 1 leaves a stat unchanged. For example,
    /// Attack 100 with tempAtkRate 1.5 gives 150.
    /// </summary>
    public float tempAtkRate = 1f;

    public float tempDefRate = 1f;

    public float tempHpRate = 1f;

    public float tempCriRate = 1f;

    public float tempEvdRate = 1f;

    public AudioSource runAudio;

    public float jumpSpeed = 7f;

    public float slashSpeed = 15f;

    public float attackInterval = 0.3f;

    public int combo;

    public int comboMax;

    private GameDataPlayer data;

    private Rigidbody body;

    private Vector2 joystick;

    private bool attacking;

    /// <summary>
    /// Starting ten seconds in the past lets the first held attack fire on the first frame.
    /// </summary>
    private float lastShotTime = -10f;

    private float lastComboTime = -10f;

    /// <summary>
    /// Counts 1 to 4 over and over; see Shoot.
    /// </summary>
    private int shotCount;

    private float slashEndTime;

    public int DataHp
    {
        get { return data.Hp; }
        // The clamp keeps HP between 0 and the current maximum, so overhealing caps and large hits
        // stop at 0.
        set { data.Hp = Mathf.Clamp(value, 0, DataMaxHp); }
    }

    public int DataMaxHp
    {
        // The cast truncates; MaxHp 500 at rate 1.25 gives 625.
        get { return (int)(data.MaxHp * tempHpRate); }
    }

    public int DataCritical
    {
        get { return (int)(data.Critical * tempCriRate); }
    }

    /// <summary>
    /// Makes this the level's hero with the stats of its saved role.
    /// </summary>
    public void Build(DyRole dyRole)
    {
        curPlayer = this;
        // Role stats are copied once, so later changes to dyRole do not reach this hero.
        data = new GameDataPlayer(dyRole.atk, dyRole.def, dyRole.hp, dyRole.evd, dyRole.cri);
        body = GetComponent<Rigidbody>();
        playerAnimator = GetComponent<Animator>();
        curDirection = PlayerDirection.Right;
        GameObject audio = new GameObject("RunAudio", typeof(AudioSource));
        audio.transform.SetParent(transform, false);
        runAudio = audio.GetComponent<AudioSource>();
        runAudio.loop = true;
        runAudio.clip = Resources.Load<AudioClip>("Audio/player_run");
    }

    private bool IsGrounded()
    {
        // The ray starts 0.1 above the pivot and reaches 0.2 down, so Terrain up to 0.1 below the
        // pivot counts as ground.
        return Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, 0.2f, LayerMask.GetMask("Terrain"));
    }

    void Update()
    {
        if (data == null || isDead || LevelManager.Instance.GameState != Game_State_Enum.S_Play)
        {
            return;
        }
        bool grounded = IsGrounded();
        // The velocity test stops the jump count resetting on the frame right after a jump, when
        // the ray still touches the ground.
        if (grounded && body.velocity.y <= 0f)
        {
            curJumpCount = 0;
        }
        if (Time.time < slashEndTime)
        {
            // The cast turns the direction into -1 or 1. The dash is flat and ignores the joystick
            // until slashEndTime.
            body.velocity = new Vector3(slashSpeed * (int)curDirection, 0f, 0f);
        }
        else
        {
            needBeatBack = false;
            // While attacking, this works out to attackingMovementSpeed * 50; otherwise it is
            // movementSpeed * 50.
            float speed = movementSpeed * 50f * (attacking ? attackingMovementSpeed / movementSpeed : 1f);
            body.velocity = new Vector3(joystick.x * speed, body.velocity.y, 0f);
        }
        needBeatUp = !grounded;
        bool running = Mathf.Abs(joystick.x) > 0.1f;
        playerAnimator.SetBool(Running, running);
        if (running && !runAudio.isPlaying)
        {
            runAudio.Play();
        }
        else if (!running && runAudio.isPlaying)
        {
            runAudio.Stop();
        }
        // Holding attack fires once every attackInterval seconds.
        if (attacking && Time.time - lastShotTime >= attackInterval)
        {
            Shoot();
        }
        // The combo drops to 0 once two seconds pass with no hit.
        if (Time.time - lastComboTime > 2f && combo > 0)
        {
            combo = 0;
        }
    }

    public void InputJoystick(Vector2 position)
    {
        joystick = position;
        if (Mathf.Abs(position.x) > 0.1f)
        {
            curDirection = position.x > 0 ? PlayerDirection.Right : PlayerDirection.Left;
            // The hero faces a side by turning 90 or -90 degrees about Y.
            transform.localEulerAngles = Vector3.up * (curDirection == PlayerDirection.Right ? 90f : -90f);
            GameGuideManager.OnPlayerAction("move");
        }
    }

    public void InputJump()
    {
        // Only two jumps are allowed before Update sees the hero grounded again.
        if (curJumpCount >= 2)
        {
            return;
        }
        curJumpCount++;
        body.velocity = new Vector3(body.velocity.x, jumpSpeed, 0f);
        playerAnimator.SetTrigger(curJumpCount == 1 ? Jumping : DoubleJumping);
        GameGuideManager.OnPlayerAction("jump");
    }

    public void InputAttack()
    {
        attacking = true;
    }

    public void InputAttackCancel()
    {
        attacking = false;
    }

    private void Shoot()
    {
        lastShotTime = Time.time;
        // The count goes 0→1, 1→2, 2→3, 3→4, 4→1, so every fourth shot in a row is Bullet3.
        shotCount = shotCount % 4 + 1;
        playerAnimator.SetTrigger("IsAttack" + shotCount);
        Transform bullet = UIManager.playerSpawnPool.Spawn(shotCount == 4 ? "Bullet3" : "Bullet2");
        // Falls back to the hero's own position when shootPos1 is not set.
        Transform from = shootPos1 != null ? shootPos1 : transform;
        bullet.GetComponent<BulletBase>().Build(from.position, curDirection);
        GameGuideManager.OnPlayerAction("attack");
    }

    public void InputSkill()
    {
        skillBlock = true;
        MainGameUIManager.Instance.UseSkill();
        playerAnimator.SetTrigger(Skilling);
        // The effect appears 2 units ahead of the hero and 1 unit up.
        Transform skill = UIManager.playerSpawnPool.Spawn("PlayerSkillEffect", transform.position + Vector3.right * (int)curDirection * 2f + Vector3.up, Quaternion.identity);
        skill.GetComponent<PlayerSkillEffect>().Build();
    }

    public void InputSlash()
    {
        slashBlock = true;
        MainGameUIManager.Instance.UseSlash();
        playerAnimator.SetTrigger(Slashing);
        // The 0.3-second dash matches the 0.3 seconds of invincibility below.
        slashEndTime = Time.time + 0.3f;
        needBeatBack = true;
        StartCoroutine(InvincibleYield(0.3f, false));
    }

    /// <summary>
    /// A hit landed on an enemy: the combo grows while hits come within two seconds.
    /// </summary>
    public void AddCombo()
    {
        // A hit 1.5 seconds after the last turns combo 3 into 4; a hit after 2.5 seconds starts
        // again at 1.
        combo = Time.time - lastComboTime <= 2f ? combo + 1 : 1;
        lastComboTime = Time.time;
        comboMax = Mathf.Max(comboMax, combo);
        // The HUD shows the best combo, not the current one.
        MainGameUIManager.Instance.UpdateTatget3(comboMax);
    }

    public int GetAttackByDamageType(DAMAGE_TYPE_ENUM damageType)
    {
        float attack = data.Attack * tempAtkRate;
        if (damageType == DAMAGE_TYPE_ENUM.damage_type_skill)
        {
            // Attack 40 gives 120 for a skill and 80 for a kick.
            attack *= 3f;
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_kick)
        {
            attack *= 2f;
        }
        return (int)attack;
    }

    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical)
    {
        TakeDamage(obj, damage, damageType, critical, true);
    }

    /// <summary>
    /// A dodge (GeneralFunction.CheckHit against the hero's evasion) avoids the hit; otherwise the
    /// hero's defence lowers it (GeneralFunction.GetRealAttack) and a critical doubles it.
    /// </summary>
    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool _hitAudio)
    {
        if (isDead || invincible || specialInvincible || data == null)
        {
            return;
        }
        // A false result means the hit was dodged.
        if (!GeneralFunction.CheckHit((int)(data.Dodge * tempEvdRate)))
        {
            return;
        }
        int realDamage = GeneralFunction.GetRealAttack(damage, (int)(data.Defense * tempDefRate));
        // The integer Range excludes its top, so this rolls 1 to 100 and critical works as a
        // percent.
        if (Random.Range(1, 101) <= critical)
        {
            realDamage *= 2;
        }
        if (_hitAudio)
        {
            GameAudioManager.PlayBGM("player_hurt");
        }
        DataHp -= realDamage;
        MainGameUIManager.Instance.UpdateTatget1((float)DataHp / DataMaxHp);
        // Death is checked before Hurt, so a killing hit gives no hurt animation.
        if (DataHp <= 0)
        {
            Dead();
            return;
        }
        curDebuffType = DebuffType.DebuffType_Hurt;
        Hurt();
    }

    public void Hurt()
    {
        playerAnimator.SetTrigger(Hurting);
        // Each hit the hero survives gives half a second of ordinary invincibility.
        StartCoroutine(InvincibleYield(0.5f, false));
    }

    public void Invincible(float time, bool special)
    {
        if (special)
        {
            MainGameUIManager.Instance.ShowTemporaryBuff(time, "无敌");
        }
        StartCoroutine(InvincibleYield(time, special));
    }

    private IEnumerator InvincibleYield(float time, bool special)
    {
        if (special)
        {
            specialInvincible = true;
        }
        else
        {
            invincible = true;
        }
        yield return new WaitForSeconds(time);
        if (special)
        {
            specialInvincible = false;
        }
        else
        {
            invincible = false;
        }
    }

    /// <summary>
    /// Heals this part of the maximum HP.
    /// </summary>
    public void AddHp(float rate)
    {
        // A rate of 0.3 on 600 max HP heals 180, capped by the DataHp clamp.
        DataHp += (int)(DataMaxHp * rate);
        MainGameUIManager.Instance.UpdateTatget1((float)DataHp / DataMaxHp);
    }

    /// <summary>
    /// After stomping an enemy the hero bounces off it.
    /// </summary>
    public void Ignore()
    {
        // The bounce is 60% of a jump.
        body.velocity = new Vector3(body.velocity.x, jumpSpeed * 0.6f, 0f);
    }

    /// <summary>
    /// Clearing joystick and attacking stops Update from moving the hero or firing again.
    /// </summary>
    public void DoIdle()
    {
        joystick = Vector2.zero;
        attacking = false;
        body.velocity = Vector3.zero;
        playerAnimator.SetBool(Running, false);
    }

    public void BackwordByCollision(Vector3 force, float direction)
    {
        // Knockback uses a tenth of force.x, signed by direction, and keeps the vertical speed.
        body.velocity = new Vector3(force.x * 0.1f * Mathf.Sign(direction), body.velocity.y, 0f);
    }

    /// <summary>
    /// While the camera shows the boss arriving, the hero stands still.
    /// </summary>
    public void CameraMoveToBossPosAnim(float delay)
    {
        StartCoroutine(CameraMoveToBossPosYield(delay));
    }

    private IEnumerator CameraMoveToBossPosYield(float delay)
    {
        inputBlock = true;
        DoIdle();
        CameraFollow.Instance.needSmoothFollowToBossCameraPos = true;
        // The wait lasts one second longer than the given delay.
        yield return new WaitForSeconds(delay + 1f);
        CameraFollow.Instance.needSmoothFollowToBossCameraPos = false;
        CameraFollow.Instance.isBossTime = true;
        inputBlock = false;
    }

    private void Dead()
    {
        isDead = true;
        DoIdle();
        playerAnimator.SetBool(Deading, true);
        // Update already returns once isDead is set; the pause halts the rest of the level.
        LevelManager.Instance.PauseGame(true);
        // The popup calls Revive if the player accepts, otherwise LevelManager.Lose.
        RebornPopup.ShowRebornPopup(Revive, LevelManager.Instance.Lose);
    }

    private void Revive()
    {
        isDead = false;
        playerAnimator.SetBool(Deading, false);
        playerAnimator.SetTrigger(Reviceing);
        // Revive restores full HP at the current maximum.
        DataHp = DataMaxHp;
        MainGameUIManager.Instance.UpdateTatget1(1f);
        MainGameUIManager.Instance.UpdateItemCount();
        LevelManager.Instance.ResumeGame();
        Invincible(3f, false);
    }
}
