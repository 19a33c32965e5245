/*
 * Sets up an enemy_type7 ground enemy and, for the AIType1 variant, runs a repeating attack loop
 * against the player. Init fills in the enemy's stats from LevelManager and registers its data
 * object there. Update checks the player distance each frame and starts the loop once the player
 * is within distanceByPlayer. The loop sets specialAI, so it is started only once, then keeps
 * firing the "skill" animation trigger and re-aiming. The shot itself is fired separately through
 * SpeicalAction1CallBack from shootPos.
 */
using System.Collections;
using UnityEngine;

public class Enemy7 : EnemySpeicalAI
{
    [SerializeField]
    private Transform shootPos;

    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemyGroundAI.enemyType = Enemy_Type.enemy_type7;
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            // The same 5f radius gates both the start of the loop in Update and each trigger
            // inside the loop.
            enemyGroundAI.distanceByPlayer = 5f;
        }
        int enemyAttack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int enemyHp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        // Only attack and hp come from the level tables; the other three GameDataEnemy values are
        // passed as zero.
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(enemyAttack, 0, enemyHp, 0, 0));
        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);
    }

    protected override void Update()
    {
        base.Update();
        // The specialAI check is what stops a new coroutine from starting on every frame while the
        // player stays in range.
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
        {
            SpeicalAI1();
        }
    }

    public override void SpeicalAI1()
    {
        StartCoroutine(SpeicalAction1());
    }

    private IEnumerator SpeicalAction1()
    {
        enemyGroundAI.specialAI = true;
        while (true)
        {
            // When the player is out of range or a guide is showing, the trigger is skipped, but
            // the waits and re-aim still run. One cycle is 2.5 + 2.5 = 5 seconds, and the loop
            // never ends by itself.
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("skill");
            }
            yield return new WaitForSeconds(2.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(2.5f);
        }
    }

    public void SpeicalAction1CallBack()
    {
        // shootPos is the point the bullet leaves from.
        enemyGroundAI.m_Shoot.Shoot(enemyGroundAI.m_EnemyControll, shootPos);
    }
}
