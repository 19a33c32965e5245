/*
 * Ground enemy with two abilities. SpeicalAction1 is a timed heal: it makes the enemy invincible,
 * switches its AI to enemy_walk_speical, restores a fifth of max HP twice over 2.5 seconds, then
 * puts back the previous AI. AIType2 adds a flame attack: Update starts one endless loop that
 * fires "skill" every 5 seconds, and SpeicalAction2CallBack spawns the flame at shootPos facing
 * the enemy's direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy5 : EnemySpeicalAI
{

    [SerializeField]
    private Transform shootPos;
    
    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);

        enemyGroundAI.enemyType = Enemy_Type.enemy_type5;
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.distanceByPlayer = 5f;
        }

        int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp, 0, 0));
        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);
    }
    protected override void Update()
    {
        base.Update();

        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
            {
                SpeicalAI2();
            }
        }
    }
    public override void SpeicalAI1()
    {
        StartCoroutine(SpeicalAction1());
    }
    IEnumerator SpeicalAction1()
    {
       
        // The enemy is invincible for the whole heal. The current AI is saved in lastEnemyAI so it
        // can be restored at the end.
        enemyGroundAI.m_EnemyAIData.invincible = true;
        enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("defence");
        enemyGroundAI.lastEnemyAI = enemyGroundAI.enemyAI;
        enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
        yield return new WaitForSeconds(1f);
        // Healing goes through Damage with a negative amount. With DataMaxHp 100, each call
        // restores 20, so 40 in total.
        enemyGroundAI.m_EnemyAIData.Damage(-(enemyGroundAI.m_EnemyAIData.DataMaxHp/5));
        Transform st = UIManager.enemySpawnPool.Spawn("Effect_AddHp");
        st.position = transform.position;

        // The second heal comes 1.5 s after the first. Invincibility, the "restore" trigger and
        // the saved AI are all undone together right after it.
        yield return new WaitForSeconds(1.5f);
        enemyGroundAI.m_EnemyAIData.Damage(-(enemyGroundAI.m_EnemyAIData.DataMaxHp / 5));
        Transform en = UIManager.enemySpawnPool.Spawn("Effect_AddHp");
        en.position = transform.position;
        enemyGroundAI.m_EnemyAIData.invincible = false;
        enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("restore");
        enemyGroundAI.enemyAI = enemyGroundAI.lastEnemyAI;
    }
    public override void SpeicalAI2()
    {
        StartCoroutine(SpeicalAction2());
    }
    /// <summary>
    /// Each cycle takes 5 seconds: fire "skill" when no guide runs and the player is in range, wait
    /// 2.5 s, face the target, wait 2.5 s. specialAI keeps it to one instance.
    /// </summary>
    IEnumerator SpeicalAction2()
    {
        enemyGroundAI.specialAI = true;
        while (true)
        {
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

    public void SpeicalAction2CallBack()
    {
        Transform now1 = UIManager.enemySpawnPool.Spawn("EnemyBulletSpoutFlame");  
        // The flame's damage is the enemy's DataAttack as built in Init.
        now1.GetComponent<EnemyBulletSpoutFlame>().Build(enemyGroundAI.m_EnemyAIData.DataAttack);
        now1.position = shootPos.position;
        // Facing left turns the flame 180 degrees around Y; any other direction leaves no
        // rotation.
        now1.localEulerAngles = enemyGroundAI.m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left ? Vector3.up * 180f : Vector3.zero;
    }
}
