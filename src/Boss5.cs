/*
 * Runs a boss that waits one second, plays its entrance and a position tween, and then repeatedly
 * starts one of four random attacks each time it has been idle for idleTime. Each AttackNYield
 * coroutine faces the player, sets animator flags, shows a warning area and then waits. It then
 * calls AttackCallBack to return to Idle. The public AttackNCallBack methods spawn the damaging
 * objects, using the side or laser lane stored when the attack began. isReady, currentAction and
 * idleStartTime together decide when Update may pick the next attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss5 : BossAIBase
{
    /// <summary>
    /// The values are signs: MirrorBoss only assigns Left (-1) or Right (1), and Attack3CallBack
    /// negates them into a horizontal scale.
    /// </summary>
    public enum Boss_Side_Enum
    {
        Nothing = 0,
        Boss_Side_Left = -1,
        Boss_Side_Right = 1
    }

    /// <summary>
    /// Set by Attack1Yield and read later by Attack1CallBack, so the beams are aimed at the lane
    /// that was warned about.
    /// </summary>
    public enum Laser_Position_Enum
    {
        Nothing = 0,
        Laser_Position_Left = 1,
        Laser_Position_Middle = 2,
        Laser_Position_Right = 3
    }

    [SerializeField]
    protected Boss_Side_Enum currentSide;

    [SerializeField]
    protected Laser_Position_Enum laserPosition;

    [SerializeField]
    private TweenPosition boss5Tp;

    /// <summary>
    /// Tween destination in story mode; bossChallengeTPPos is used for every other play mode.
    /// </summary>
    private Vector3 storyTPPos = new Vector3(96.52f, -11.94f, 4.61f);

    private Vector3 bossChallengeTPPos = new Vector3(96.52f, -2.95f, 4.61f);

    public List<Transform> skill1pos;

    public List<Transform> skillWarning1pos;

    /// <summary>
    /// Kept in a field so the tween finish handler and OnDead can reparent the most recently
    /// spawned skill 2 object.
    /// </summary>
    private Transform skill2;

    public Transform skill2pos;

    public Transform skillWarning3pos;

    public List<Transform> skill4pos;

    /// <summary>
    /// Stays false until ShowUpCallBack, so Update picks no attack during the entrance.
    /// </summary>
    private bool isReady;
    
    protected override void OnInit()
    {
        // Each entry selects a case in RandomAttackType, so every attack has equal odds; the list
        // must not be empty.
        attackTypeList = new List<int> { 1, 2, 3, 4 };

        // StartCoroutine runs ShowUp only up to its first wait, so the from/to values below are
        // set before PlayForward runs one second later.
        StartCoroutine(ShowUp());

        currentSide = Boss_Side_Enum.Boss_Side_Left;

        boss5Tp.from = transform.position;
        boss5Tp.to = LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story ? storyTPPos : bossChallengeTPPos;
    }

    private void Update()
    {
        if (LevelManager.Instance.GameState == Game_State_Enum.S_Pause)
        {
            return;
        }

        if (enemyAIData.isDead)
        {
            return;
        }

        if (!isReady)
        {
            return;
        }

        stateInfo = enemyControll.MAnimator.GetCurrentAnimatorStateInfo(0);
        RandomAttackType();
        // While slowed, attack animations play at about two thirds of normal speed.
        enemyControll.MAnimator.SetFloat("atkspeed", enemyAIData.isSlowDown ? 0.666f : 1f);
    }

    private IEnumerator ShowUp()
    {
        yield return new WaitForSeconds(1f);

        enemyControll.MAnimator.SetTrigger("showup");
        boss5Tp.PlayForward();
    }

    public void ShowUpCallBack()
    {
        isReady = true;
        showUpIsDone = true;
        // Starting the idle clock here makes the first attack wait a full idleTime after the
        // entrance ends.
        idleStartTime = Time.time;
    }

    public void ShowUpCallBack1()
    {
        // The effect is loaded and instantiated on every call rather than taken from the pool, and
        // it appears at the boss's current position.
        Transform tempBoss5ShowUp1 = Instantiate(Resources.Load<Transform>("New/Boss/Boss5ShowUp1"));
        tempBoss5ShowUp1.position = transform.position;
    }

    public void ShowUpCallBack2()
    {
        Transform tempBoss5ShowUp1 = Instantiate(Resources.Load<Transform>("New/Boss/Boss5ShowUp2"));
        tempBoss5ShowUp1.position = transform.position;
    }

    protected override IEnumerator Attack1Yield()
    {
        MirrorBoss();

        currentAction = Boss_Action_Enum.Attack1;

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack1, true);

        Transform warning = UIManager.enemySpawnPool.Spawn("BossSkillAreaWarning");

        // For example, with the boss at x=10 and the player at x=7 the gap is 3, so the left lane,
        // trigger suffix "_1" and warning slot 0 are used; a player at x=11 falls into the middle
        // lane.
        if (Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x) > 2f)
        {
            laserPosition = PlayerController.curPlayer.transform.position.x < transform.position.x
                ? Laser_Position_Enum.Laser_Position_Left
                : Laser_Position_Enum.Laser_Position_Right;
            enemyControll.MAnimator.SetTrigger(enemyControll.ani_Attack1 +
                                               (PlayerController.curPlayer.transform.position.x < transform.position.x
                                                  ? "_1"
                                                  : "_3"));
            warning.position =
                skillWarning1pos[laserPosition == Laser_Position_Enum.Laser_Position_Left ? 0 : 2].position;
        }
        else
        {
            laserPosition = Laser_Position_Enum.Laser_Position_Middle;
            enemyControll.MAnimator.SetTrigger(enemyControll.ani_Attack1 + "_2");
            warning.position = skillWarning1pos[1].position;
        }

        // Stretching the warning vertically matches a column-shaped beam area.
        warning.localScale = new Vector3(1f, 4f, 1f);

        yield return new WaitForSeconds(1.5f);

        // The wait keeps currentAction non-Idle, so no new attack can start until it ends.
        AttackCallBack();
    }

    public void Attack1CallBack()
    {
        Transform boss5Skill1 = UIManager.enemySpawnPool.Spawn("Boss5Skill1");
        // Two beams are spawned with indices 0 and 1, then angled differently for the same lane.
        boss5Skill1.GetComponent<Boss5Skill1>().Build(this, 0);

        Transform boss5Skill1Child = UIManager.enemySpawnPool.Spawn("Boss5Skill1");
        boss5Skill1Child.GetComponent<Boss5Skill1>().Build(this, 1);

        // If laserPosition is Nothing, neither case matches and both beams keep their spawned
        // rotation.
        switch (laserPosition)
        {
            case Laser_Position_Enum.Laser_Position_Left:
                boss5Skill1.transform.localEulerAngles = Vector3.forward * 75;
                boss5Skill1Child.transform.localEulerAngles = Vector3.forward * 57;
                break;
            case Laser_Position_Enum.Laser_Position_Middle:
                boss5Skill1.transform.localEulerAngles = Vector3.forward * 100;
                boss5Skill1Child.transform.localEulerAngles = Vector3.forward * 78;
                break;
            case Laser_Position_Enum.Laser_Position_Right:
                boss5Skill1.transform.localEulerAngles = new Vector3(0, 11, 120);
                boss5Skill1Child.transform.localEulerAngles = new Vector3(0, 52, 105);
                break;
        }

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack1, false);
    }

    protected override IEnumerator Attack2Yield()
    {
        // Unlike the other attacks, this one does not call MirrorBoss or show a warning.
        currentAction = Boss_Action_Enum.Attack2;

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack2, true);

        yield return new WaitForSeconds(2f);

        AttackCallBack();
    }

    public void Attack2CallBack()
    {
        skill2 = UIManager.enemySpawnPool.Spawn("Boss5Skill2");
        skill2.parent = UIManager.enemySpawnPool.transform;

        TweenPosition tp = UITweener.Begin<TweenPosition>(skill2.gameObject, 1f, 0f);
        // For example, with the boss at (100, 0, 5) the object moves over one second from (86,
        // 6.5, 6) to (93.7, 6.5, 6), independent of which side the boss faces.
        skill2.position = transform.position - new Vector3(14f, -6.5f, -1f);
        tp.from = skill2.position;
        tp.to = transform.position - new Vector3(6.3f, -6.5f, -1f);
        // After arriving it is attached to skill2pos and follows that anchor; the tween component
        // is destroyed so later spawns of this pooled object start clean.
        tp.AddOnFinished(new EventDelegate(() =>
        {
            skill2.parent = skill2pos;
            Destroy(tp);
        }));
    }

    protected override IEnumerator Attack3Yield()
    {
        MirrorBoss();

        currentAction = Boss_Action_Enum.Attack3;

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack3, true);
        // The trigger variant follows the side MirrorBoss just set.
        enemyControll.MAnimator.SetTrigger(enemyControll.ani_Attack3 +
                                           (currentSide == Boss_Side_Enum.Boss_Side_Left ? "_1" : "_2"));

        Transform warning = UIManager.enemySpawnPool.Spawn("BossSkillAreaWarning");
        warning.position = skillWarning3pos.position;
        warning.localScale = new Vector3(6.75f, 2.3f, 1f);

        yield return new WaitForSeconds(3f);

        AttackCallBack();
    }

    public void Attack3CallBack()
    {
        Transform skill = UIManager.enemySpawnPool.Spawn("Boss5Skill3");
        skill.position = transform.position;
        // A left-facing boss (-1) gives scale x = 1 and a right-facing one (1) gives -1, mirroring
        // the sweep toward the player.
        skill.transform.localScale = new Vector3((float)-(int)currentSide, 1f, 1f);
    }

    protected override IEnumerator Attack4Yield()
    {
        MirrorBoss();

        currentAction = Boss_Action_Enum.Attack4;

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack4, true);
        enemyControll.MAnimator.SetTrigger(enemyControll.ani_Attack4 +
                                           (currentSide == Boss_Side_Enum.Boss_Side_Left ? "_1" : "_2"));

        Transform warning = UIManager.enemySpawnPool.Spawn("BossSkillAreaWarning");
        // Slot 0 is used when facing left and slot 1 when facing right; Attack4CallBack uses the
        // same slot, so the hit lands on the warned spot.
        warning.position = skill4pos[currentSide == Boss_Side_Enum.Boss_Side_Left ? 0 : 1].position;
        warning.localScale = new Vector3(2.65f, 2.3f, 1f);

        yield return new WaitForSeconds(2f);

        AttackCallBack();
    }

    public void Attack4CallBack()
    {
        Transform skill = UIManager.enemySpawnPool.Spawn("Boss5Skill4");
        skill.position = skill4pos[currentSide == Boss_Side_Enum.Boss_Side_Left ? 0 : 1].position;
    }

    public void AttackCallBack()
    {
        // Resetting the clock here makes idleTime count from the end of each attack's wait.
        idleStartTime = Time.time;
        currentAction = Boss_Action_Enum.Idle;

        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack1, false);
        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack2, false);
        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack3, false);
        enemyControll.MAnimator.SetBool(enemyControll.ani_Attack4, false);
        // All four attack flags are cleared, so this is safe to call whichever attack ran.
        enemyControll.MAnimator.SetFloat(enemyControll.ani_MoveSpeed, 0);

        TurnAround();
    }

    private void RandomAttackType()
    {
        if (currentAction == Boss_Action_Enum.Idle && Time.time - idleStartTime >= idleTime)
        {
            // Random.Range with integers excludes the upper bound, so any index of the list can be
            // picked. Each coroutine sets currentAction before its first wait, so the next frame
            // no longer sees Idle.
            switch (attackTypeList[UnityEngine.Random.Range(0, attackTypeList.Count)])
            {
                case 1:
                    StartCoroutine(Attack1Yield());
                    break;
                case 2:
                    StartCoroutine(Attack2Yield());
                    break;
                case 3:
                    StartCoroutine(Attack3Yield());
                    break;
                case 4:
                    StartCoroutine(Attack4Yield());
                    break;
            }
        }
    }

    private void MirrorBoss()
    {
        // When the player stands exactly level with the boss, Right is chosen.
        currentSide = PlayerController.curPlayer.transform.position.x >= transform.position.x
            ? Boss_Side_Enum.Boss_Side_Right
            : Boss_Side_Enum.Boss_Side_Left;
    }

    protected override void OnDead()
    {
        if (skill2 != null)
        {
            // Moves skill 2 off skill2pos and back under the pool so it no longer follows the
            // boss's anchor.
            skill2.transform.parent = UIManager.enemySpawnPool.transform;
        }
    }
}
