/*
 * Splitting ground enemy. Its prefab name sets how many splits it has left and its size.
 * SpeicalAI1 spawns two copies one unit to either side, each with one fewer split and a fraction
 * of the table HP. Both Init overloads force the AIType1 variant, build stats and register with
 * LevelManager before calling Build. The second overload divides HP by hpRate and passes the
 * remaining split count down. Children join any battle-trigger kill list that holds the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy6 : EnemySpeicalAI
{
    /// <summary>
    /// Splits left; at 0, SpeicalAI1 returns without spawning anything.
    /// </summary>
    public int splitCount;
    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemySpeicalAIType = Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1;
        enemyGroundAI.enemyType = Enemy_Type.enemy_type6;

        int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp, 0, 0));

        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);

        Build();
    }

    /// <summary>
    /// Used for split children: hp is divided by hpRate, so hpRate must be non-zero, and
    /// _splitCount overrides the default that Build takes from the name.
    /// </summary>
    public void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType, int _splitCount,int hpRate)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemySpeicalAIType = Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1;
        enemyGroundAI.enemyType = Enemy_Type.enemy_type6;

        int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp/hpRate, 0, 0));

        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);

        Build(_splitCount);
    }

    /// <summary>
    /// A _splitCount of -1 means use the name's default: "20" gives 1, "21" gives 2 and "22" gives
    /// 3. "19" and "23" always get 0, and "23" also switches to the Nothing variant. A name that
    /// matches none keeps the current splitCount.
    /// </summary>
    public void Build(int _splitCount = -1)
    {
        if (name.Contains("19"))
        {
            splitCount = 0;
        }
        else if (name.Contains("20"))
        {
            splitCount = _splitCount == -1 ? 1 : _splitCount;
        }
        else if (name.Contains("21"))
        {
            splitCount = _splitCount == -1 ? 2 : _splitCount;
        }
        else if (name.Contains("22"))
        {
            splitCount = _splitCount == -1 ? 3 : _splitCount;
        }
        else if (name.Contains("23"))
        {
            splitCount = 0;
            enemySpeicalAIType = Enemy_Speical_AI_Type.Enemy_SpeicalAI_Nothing;
        }
        // Scale grows with the splits left, from 1.1 at 0 to 2.2 at 3; any other value leaves the
        // scale as it is.
        switch (splitCount)
        {
            case 3:
                transform.localScale = Vector3.one * 2.2f;
                break;
            case 2:
                transform.localScale = Vector3.one * 1.8f;
                break;
            case 1:
                transform.localScale = Vector3.one * 1.5f;
                break;
            case 0:

                transform.localScale = Vector3.one * 1.1f;
                break;
            default:
                break;
        }
    }

    protected override void Update()
    {
        base.Update();
    }
    public override void SpeicalAI1()
    {
            if (splitCount == 0)
            {
                return;
            }
            splitCount -= 1;
            // The starting split count is read back from the name; any name without "20" or "21"
            // counts as 3.
            int curSplitCount = name.Contains("20")?1: name.Contains("21") ? 2: 3;
            // Spawns the same prefab by cutting the name at its first "(". A name without "("
            // makes IndexOf return -1, and Remove then throws.
            Transform next1 = UIManager.enemySpawnPool.Spawn(name.Remove(name.IndexOf("(")));
            next1.position = new Vector3(transform.position.x - 1f, transform.position.y, transform.position.z);
            // For a "21" enemy: splitCount 2 becomes 1 and hpRate is (2-1)*2 = 2, so the children
            // get half the table HP. When they split, 1 becomes 0 and hpRate is (2-0)*2 = 4, a
            // quarter.
            next1.GetComponent<Enemy6>().Init(Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1, splitCount, 
            (curSplitCount - splitCount)*2);

            // A child joins a trigger's kill list only when the parent is on it, so a forced
            // battle also waits for the children.
            if (LevelManager.Instance.forceBattleTrigger!=null && LevelManager.Instance.forceBattleTrigger.needKilledEnemyList.Contains(transform))
            {
                LevelManager.Instance.forceBattleTrigger.needKilledEnemyList.Add(next1);
            }
            if (LevelManager.Instance.forceMovingBattlerTrigger!=null && LevelManager.Instance.forceMovingBattlerTrigger.needKilledEnemyList.Contains(transform))
            {
                LevelManager.Instance.forceMovingBattlerTrigger.needKilledEnemyList.Add(next1);
            }

            Transform next2 = UIManager.enemySpawnPool.Spawn(name.Remove(name.IndexOf("(")));
            next2.position = new Vector3(transform.position.x+1f, transform.position.y, transform.position.z);
            next2.GetComponent<Enemy6>().Init(Enemy_Speical_AI.Enemy_SpeicalAI_Normal, Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1, splitCount,
            (curSplitCount - splitCount) * 2);

            if (LevelManager.Instance.forceBattleTrigger != null && LevelManager.Instance.forceBattleTrigger.needKilledEnemyList.Contains(transform))
            {
                LevelManager.Instance.forceBattleTrigger.needKilledEnemyList.Add(next2);
            }
            if (LevelManager.Instance.forceMovingBattlerTrigger != null && LevelManager.Instance.forceMovingBattlerTrigger.needKilledEnemyList.Contains(transform))
            {
                LevelManager.Instance.forceMovingBattlerTrigger.needKilledEnemyList.Add(next2);
            }
        
    }

}
