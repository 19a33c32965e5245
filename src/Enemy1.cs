/*
 * Sets up one enemy kind in three variants on top of the shared special-AI base. Variant 1 is an
 * ambush: Init hides it in a ready state beside a show-up effect, Update starts ShowUp once the
 * player is within distanceByPlayer, and ShowUpCallBack then turns on AI, collider and gravity and
 * registers its stats. Variants 2 and 3 become ranged walkers with different bullets, register
 * stats in Init, and run an endless attack-and-turn coroutine once the player is in range. The
 * specialAI flag on the ground AI stops that coroutine from starting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : EnemySpeicalAI
{
    protected bool isShowUp = false;
    private GameObject birth;
    public override void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType)
    {
        base.Init(_enemySpeicalAI, _enemySpeicalAIType);
        this.enabled = true;
        enemyGroundAI.m_EnemyAIData.isDead = false;
        enemyGroundAI.enemyType = Enemy_Type.enemy_type1;
        enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_melee;
           
        // The enemy stays hidden through the base ready state, and a new show-up effect is placed
        // at its position. ShowUp uses birth and ShowUpCallBack destroys it.
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            isShowUp = false;
            SetToReadyState();
            enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_melee;
            birth = GameObject.Instantiate(Resources.Load<GameObject>("New/Effect/InGame/Effect_Enemy1ShowUp"));
            birth.transform.position = transform.position;      

        }
        else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_remote;
            enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletFollow";
        }
        else if(enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3)
        {
            enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_speical;
            enemyGroundAI.m_EnemyAIData.attackType = Enemy_AttackType_Enum.enemy_attacktype_remote;
            enemyGroundAI.m_Shoot.m_Bullet = "EnemyBulletSpread1";
        }

        // AIType1 is left out because it builds its stats and joins LevelManager.enemies only
        // after it has shown up, in ShowUpCallBack.
        if (enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            enemyGroundAI.distanceByPlayer = 5f;

            int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
            int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
            enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack,0, hp, 0, 0));

            LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);
        }
    }
    protected override void Update()
    {
        base.Update();
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1)
        {
            // ShowUp sets isShowUp on its first line, which runs at once inside StartCoroutine, so
            // the next frame already sees true and the ambush starts only once.
            if (PlayerController.curPlayer!=null && !isShowUp)
            {
                if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
                {
                    StartCoroutine(ShowUp());
                   
                }
            }
        }
        if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2)
        {
            // SpeicalAction2 sets specialAI as soon as it starts, so only one endless loop runs;
            // after that, range is checked inside the loop.
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
            {
                SpeicalAI2();
            }
        }
        else if (enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType3)
        {
            if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer && !enemyGroundAI.specialAI)
            {
                SpeicalAI3();
            }
        }
    }

    /// <summary>
    /// Shows a warning on the effect and waits one second, then enables meshes and animator and
    /// plays the show-up trigger. AI, collider and gravity stay off until ShowUpCallBack runs.
    /// </summary>
    IEnumerator ShowUp()
    {
        isShowUp = true;
        birth.GetComponent<ShowUpEffect>().Warning();
        yield return new WaitForSeconds(1f);
        foreach (var item in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers)
        {
            item.enabled = true;
        }
        foreach (var item in enemyGroundAI.m_EnemyAIData.meshRenderers)
        {
            item.enabled = true;
        }
        (enemyGroundAI.m_EnemyControll.MAnimator as Animator).enabled = true;
        enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(enemyGroundAI.m_EnemyControll.ani_Showup);
        birth.GetComponent<ShowUpEffect>().ShowRock();
        
    }
    /// <summary>
    /// Completes the ambush: enables movement and hits, builds stats from the level table, adds the
    /// data to LevelManager.enemies so it counts as live, then removes the effect.
    /// </summary>
    public void ShowUpCallBack()
    {
        enemyGroundAI.enabled = true;
        enemyGroundAI.m_Collider.enabled = true;
        enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = true;

        int attack = LevelManager.Instance.GetEnemyAttack(enemyGroundAI.m_EnemyAIData.enemyIndex);
        int hp = LevelManager.Instance.GetEnemyHp(enemyGroundAI.m_EnemyAIData.enemyIndex);
        enemyGroundAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, hp, 0, 0));

        LevelManager.Instance.enemies.Add(enemyGroundAI.m_EnemyAIData);


        Destroy(birth);
    }
    public override void SpeicalAI2()
    {
         StartCoroutine(SpeicalAction2());
    }
    /// <summary>
    /// Cycles every 3 seconds: fire "skill" if no guide runs and the player is in range, wait 1.5
    /// s, turn toward the target, wait 1.5 s. It never exits by itself and ends only when Unity
    /// stops it, for example when the GameObject is deactivated.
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
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }

    public override void SpeicalAI3()
    {
        StartCoroutine(SpeicalAction3());
    }
    /// <summary>
    /// Same 3-second attack-and-turn cycle as SpeicalAction2; the two variants differ only in the
    /// bullet set in Init.
    /// </summary>
    IEnumerator SpeicalAction3()
    {
        enemyGroundAI.specialAI = true;
        while (true)
        {
            if (!GameGuideManager.isGuiding && enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer)
            {
                enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger("skill");
            }
            yield return new WaitForSeconds(1.5f);
            enemyGroundAI.CheckDirection();
            enemyGroundAI.RotateLookAtTarget();
            yield return new WaitForSeconds(1.5f);
        }
    }

}
