/*
 * Ground enemy that builds its stats from the level table in Init and dies through SpeicalAction1.
 * That routine clears the player's target, marks the data dead, turns any ad marker into a chest
 * and hides the shield. It then disables AI, animator and control, unregisters from LevelManager,
 * spawns a large explosion half a unit above itself, informs the battle triggers and despawns
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy3 : EnemySpeicalAI
{ 
    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        enemyGroundAI.enemyType = Enemy_Type.enemy_type3;

        int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp, 0, 0));

        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);

    }
    protected override void Update()
    {
        base.Update();
    }
    public override void SpeicalAI1()
    {
        SpeicalAction1();

    }
    void SpeicalAction1()
    {
        if (PlayerController.curPlayer.target == transform)
        {
            PlayerController.curPlayer.target = null;
        }

        enemyGroundAI.m_EnemyAIData.isDead = true;
        // The chest spawns at the marker's x and y with z 0. The marker then goes back to the pool
        // and the reference is cleared.
        if (enemyGroundAI.m_EnemyAIData.ad)
        {
            UIManager.enemySpawnPool.Spawn("ADChest", new Vector3(enemyGroundAI.m_EnemyAIData.ad.position.x, enemyGroundAI.m_EnemyAIData.ad.position.y, 0f), Quaternion.identity).GetComponent<ADChest>().Play();
            enemyGroundAI.m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
            UIManager.enemySpawnPool.Despawn(enemyGroundAI.m_EnemyAIData.ad);
            enemyGroundAI.m_EnemyAIData.ad = null;
        }
        enemyGroundAI.enemyShield.SetActive(false);
        // GetComponent returns the first EnemySpeicalAI on the object, which is this behaviour
        // when it is the only one, so further Update calls stop.
        if (GetComponent<EnemySpeicalAI>() != null)
        {
            GetComponent<EnemySpeicalAI>().enabled = false;
        }
        gameObject.layer = LayerMask.NameToLayer("Object");
        (enemyGroundAI.m_EnemyControll.MAnimator as Animator).enabled = false;
        (enemyGroundAI.m_EnemyControll as EnemyControll).enabled = false;
        LevelManager.Instance.enemies.Remove(enemyGroundAI.m_EnemyAIData);

        Transform bigExp = UIManager.enemySpawnPool.Spawn("Effect_Enemy3Explosion");
        // Passes 0 where Enemy2 passes twice its attack, so this blast does not carry the enemy's
        // attack value.
        bigExp.GetComponent<ExplosionEffect>().Build(0, 1f, false);
        bigExp.transform.position = transform.position + Vector3.up * 0.5f;

        // Notifies every battle trigger that exists before the enemy is despawned, so their kill
        // tracking sees it.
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
