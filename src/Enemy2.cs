/*
 * Sets up a flying enemy with a height and collision setup per variant, and gives it a
 * self-destruct death. SpeicalAction1 tears the enemy down in a fixed order: clear the player's
 * target, mark it dead, turn any ad marker into a chest, stop animation and control, unregister
 * it, explode for twice its attack, notify battle triggers, and return it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy2 : EnemySpeicalAI
{
    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemyFlyAI.enemyType = Enemy_Type.enemy_type2;
        enemyFlyAI.height = 0f;
        // AIType1 makes the collider a trigger so it overlaps bodies instead of colliding. AIType2
        // flies at height 2.5 with a 3.5 attack distance.
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            enemyFlyAI.m_Collider.isTrigger = true;
        }
        else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            enemyFlyAI.height = 2.5f;
            enemyFlyAI.m_EnemyAIData.attackDistance = 3.5f;
        }
    }
    public override void SpeicalAI1()
    {
        SpeicalAction1();
    }
    void SpeicalAction1()
    {
        // The player's target is cleared first so the player does not keep aiming at an object
        // that is about to be despawned.
        if (PlayerController.curPlayer.target == transform)
        {
            PlayerController.curPlayer.target = null;
        }
        enemyFlyAI.m_EnemyAIData.isDead = true;
       
        if (enemyFlyAI.m_EnemyAIData.ad)
        {
            // The chest spawns at the marker's x and y with z forced to 0. The marker is then
            // re-parented to the pool, despawned and cleared.
            UIManager.enemySpawnPool.Spawn("ADChest", new Vector3(enemyFlyAI.m_EnemyAIData.ad.position.x, enemyFlyAI.m_EnemyAIData.ad.position.y, 0f), Quaternion.identity).GetComponent<ADChest>().Play();
            enemyFlyAI.m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
            UIManager.enemySpawnPool.Despawn(enemyFlyAI.m_EnemyAIData.ad);
            enemyFlyAI.m_EnemyAIData.ad = null;
        }
        gameObject.layer = LayerMask.NameToLayer("Object");
        (enemyFlyAI.m_EnemyControll.MAnimator as Animator).enabled = false;
        (enemyFlyAI.m_EnemyControll as EnemyControll).enabled = false;
        LevelManager.Instance.enemies.Remove(enemyFlyAI.m_EnemyAIData);

        LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);

        Transform exp = UIManager.enemySpawnPool.Spawn("Effect_Explosion");
        // With DataAttack 10 the blast is built with 20. It is placed at the enemy's x and y with
        // z 0.
        exp.GetComponent<ExplosionEffect>().Build(enemyFlyAI.m_EnemyAIData.DataAttack * 2, 1f, false);
        exp.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);

        // Each battle trigger that exists is told of the kill before the enemy goes back to the
        // pool.
        if (LevelManager.Instance.forceBattleTrigger != null)
        {
            LevelManager.Instance.forceBattleTrigger.KillEnemy(transform);
        }

        if (LevelManager.Instance.forceMovingBattlerTrigger != null)
        {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
        }
        UIManager.enemySpawnPool.Despawn(transform);

    }
}
