/*
 * Drives a flying enemy through a state machine of idle, target, attack and patrol, plus a special
 * state set by OnWrap. Each Update refreshes the player as target and calls the current state's
 * method; those methods move the enemy through EnemyControll's force helpers, face it toward the
 * player, and switch states through the clearTo helpers. Attacks start an animator trigger and set
 * isAttacking, which stops the target and attack logic until AttackFinishCallBack clears it;
 * AttackCallBack fires the shot. Damage, death and pooling share the isDead flag on EnemyAIData:
 * Dead and OnWrap set it, and Build clears it when a pooled instance is reused.
 */
using UnityEngine;
using System.Collections;

public class EnemyFlyFollow : MonoBehaviour, ITakeDamage {
    /// <summary>
    /// Attack-phase counter; the clearTo helpers reset it but nothing here reads it.
    /// </summary>
    protected float m_AttackTemp;//战斗阶段攻击Temp
    /// <summary>
    /// Idle time left; clearToIdle sets it to a random duration and idle Update counts it down to
    /// trigger clearToTarget.
    /// </summary>
    protected float m_IdleTemp;//休息阶段休息Temp
    /// <summary>
    /// Time of the last attack or shot; zero means no attack yet, which lets the first attack start
    /// without waiting for attackSpeed.
    /// </summary>
    protected float attackStartTime = 0;
    protected float idleStartTime = 0;
    protected float patrolStartTime;
    /// <summary>
    /// Seconds before patrol turns around; re-rolled between 3 and 5 at each turn.
    /// </summary>
    protected float patrolTime = 5;

    public EnemyControll m_EnemyControll;
    public EnemyAIData m_EnemyAIData;
    public EnemySpeicalAI m_EnemySpeicalAI;
    public CapsuleCollider m_Collider;
    public Enemy_Type enemyType;
    public Enemy_AIR_AI enemyAI = Enemy_AIR_AI.air_ai_idle;

    [SerializeField]
    protected GameObject m_Target;
    [SerializeField]
    protected float distance;
    /// <summary>
    /// Vertical offset above the player's position that this enemy tries to hover at.
    /// </summary>
    public float height = 0f;
    protected int hp;

    AnimatorStateInfo stateInfo;
    private EnemyShoot m_Shoot;

    [SerializeField]
    private bool isAttacking = false;

    public bool isForceBattle = false;

    /// <summary>
    /// Unsigned muzzle x offset taken at Awake, so RotateLookAtTarget can place the muzzle on the
    /// correct side for either facing.
    /// </summary>
    private float tempX;

    void Awake () {
        m_Shoot = GetComponent<EnemyShoot>();
        m_EnemyControll = GetComponent<EnemyControll>();
        m_EnemyAIData = GetComponent<EnemyAIData>();
        m_EnemySpeicalAI = GetComponent<EnemySpeicalAI>();
        m_Collider = GetComponent<CapsuleCollider>();
        // Starts in the target state, overriding the idle default of the field.
        enemyAI = Enemy_AIR_AI.air_ai_target;
        m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
        tempX = Mathf.Abs(m_Shoot.m_Muzzle.localPosition.x);
        RotateLookAtTarget();
    }

    /// <summary>
    /// Restores a pooled instance to a live state. It undoes what DeadYield and OnWrap changed:
    /// dead flag, layer, animator, controller, gravity and the special AI.
    /// </summary>
    public void Build() {
        m_EnemyAIData.isDead = false;
        m_EnemySpeicalAI.enabled = true;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        m_EnemyControll.MAnimator.enabled = true;
        m_EnemyControll.enabled = true;
        m_EnemyControll.MRigidbody.useGravity = false;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);
        isAttacking = false;
        isForceBattle = false;
    }

    /// <summary>
    /// Does nothing before the game begins, after it ends, while dead or during the guide. Player
    /// hp is read each frame so target and attack fall back to idle once the player has no hp left.
    /// </summary>
    void Update () {
        if (!LevelManager.gameIsBegin || LevelManager.gameIsOver) return;
        if (m_EnemyAIData.isDead) {
            return;
        }
        if (GameGuideManager.isGuiding) {
            return;
        }
        stateInfo = m_EnemyControll.MAnimator.GetCurrentAnimatorStateInfo(0);
        m_Target = PlayerController.curPlayer.gameObject;
        hp = PlayerController.curPlayer.DataHp;
        if (m_Target != null) {
            if (enemyAI == Enemy_AIR_AI.air_ai_idle) {
                if ((m_IdleTemp -= Time.deltaTime) <= 0) {
                    clearToTarget();
                }
            }
            else if (enemyAI == Enemy_AIR_AI.air_ai_target) {
                if (hp <= 0) {
                    clearToIdle();
                }
                else {
                    doTarget();
                }
            }
            else if (enemyAI == Enemy_AIR_AI.air_ai_attack) {
                if (hp <= 0) {
                    clearToIdle();
                }
                else {
                    doAttack();
                }
            }
            else if (enemyAI == Enemy_AIR_AI.air_ai_patrol) {
                doPatrol();
            }
        }
        // Dead starts DeadYield, which sets isDead before its first yield, so the early return
        // above prevents a second call on later frames.
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving && distance >= 50) {
            Dead();
        }
        // Slowed enemies play attack animations at a third of normal speed.
        m_EnemyControll.MAnimator.SetFloat("atkspeed", m_EnemyAIData.isSlowDown ? 0.333f : 1.0f); 
    }

    /// <summary>
    /// Patrol switches to chasing when both the vertical gap and the planar distance are within
    /// warningDistance times warningDistanceRate.
    /// </summary>
    protected void doPatrol() {
        distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
        if (Mathf.Abs(m_Target.transform.position.y - transform.position.y) <= m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate &&
            distance <= m_EnemyAIData.warningDistance * m_EnemyAIData.warningDistanceRate) {
            enemyAI = Enemy_AIR_AI.air_ai_target;
            return;
        }
        if (Time.time - patrolStartTime >= patrolTime || 
            (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && m_EnemyControll.m_ColliderLeft) ||
            (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && m_EnemyControll.m_ColliderRight)) {
            // Flipping negates the enum's integer value, so this relies on left and right being
            // stored as opposite numbers, as the movement code that multiplies by (int)MDirection
            // also does.
            m_EnemyControll.MDirection = (Enemy_Direction)(-1 * (int)m_EnemyControll.MDirection);
            patrolStartTime = Time.time;
            patrolTime = UnityEngine.Random.Range(3f, 5f);
        }
        int flag = m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left ? -1 : 1;
        if (!stateInfo.IsName("attack")) {
            // Patrols at a third of the chase speed and holds still while the attack animation
            // plays.
            m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX / 3 * flag);
        }
        RotateLookAtTarget();
    }

    protected void doTarget() {
        // An attack in progress freezes chasing until AttackFinishCallBack clears the flag.
        if (isAttacking) return;
        float targetPosition = m_Target.transform.position.x;
        float firstPosition = transform.position.x;
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && targetPosition >= firstPosition) {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
        }
        else if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && targetPosition < firstPosition) {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
        }
        RotateLookAtTarget();
        distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
        // This enemy kind closes in horizontally until it is within attackDistance on x, climbs
        // when a side ray reports a wall, and otherwise aligns to half a unit above the player
        // within a 0.1 tolerance.
        if (enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1) {
            if (distance > m_EnemyAIData.attackDistance) {
                if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= m_EnemyAIData.attackDistance) {
                    if (!stateInfo.IsName("attack")) {
                        m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (int)m_EnemyControll.MDirection);
                    }
                }
                else {
                    clearToAttack();
                }
                if (m_EnemyControll.m_ColliderLeft || m_EnemyControll.m_ColliderRight) {
                    if (!stateInfo.IsName("attack")) {
                        m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX / 2);
                    }
                }
                else if (Mathf.Abs(m_Target.transform.position.y + 0.5f - transform.position.y) >= 0.1f) {
                    if (!stateInfo.IsName("attack")) {
                        m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(m_Target.transform.position.y - transform.position.y) / 2);
                    }
                }
            }
            else {
                clearToAttack();
            }
        }
        else if (distance > m_EnemyAIData.attackDistance) {
            // The enemy kind that attacks from directly above the player keeps moving until it is
            // within 0.1 on x instead of attackDistance.
            float temp = enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 ? 0.1f : m_EnemyAIData.attackDistance;
            if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= temp) {
                if (!stateInfo.IsName("attack")) {
                    m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (int)m_EnemyControll.MDirection);
                }
            }

            if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f) {
                if (!stateInfo.IsName("attack")) {
                    m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2);
                }
            }
        }
        else if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f) {
            if (!stateInfo.IsName("attack")) {
                m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2);
            }
        }
        else {
            clearToAttack();
        }
    }

    protected void doAttack() {
        if (isAttacking) return;
        float targetPosition = m_Target.transform.position.x;
        float firstPosition = transform.position.x;
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && targetPosition >= firstPosition) {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_right;
        }
        else if(m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && targetPosition < firstPosition) {
            m_EnemyControll.MDirectionNotRotate = Enemy_Direction.enemy_dir_left;
        }
        RotateLookAtTarget();
        distance = Vector2.Distance(new Vector2(m_Target.transform.position.x, m_Target.transform.position.y), new Vector2(transform.position.x, transform.position.y));
        // Only enemies without either special AI type leave for patrol when the player steps out
        // of attack range; special types stay in the attack state until the warning distance is
        // exceeded.
        if (m_EnemySpeicalAI.enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType1 &&
            m_EnemySpeicalAI.enemySpeicalAIType != Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 && 
            distance > m_EnemyAIData.attackDistance) {
            enemyAI = Enemy_AIR_AI.air_ai_patrol;
            patrolStartTime = Time.time;
            return;
        }
        if (distance > m_EnemyAIData.warningDistance) {
            clearToIdle();
            return;
        }
        float judgeTemp = enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2 ? 0.1f : m_EnemyAIData.attackDistance;
        if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) >= judgeTemp) {
            if (!stateInfo.IsName("attack")) {
                m_EnemyControll.HorizonalForce(m_EnemyAIData.MSpeedX * (int)m_EnemyControll.MDirection);
            }
        }
        if (Mathf.Abs(PlayerController.curPlayer.transform.position.y + height - transform.position.y) >= 0.1f) {
            if (!stateInfo.IsName("attack")) {
                m_EnemyControll.VerticalForce(m_EnemyAIData.MSpeedX * Mathf.Sign(PlayerController.curPlayer.transform.position.y + height - transform.position.y) / 2);
            }
        }
        if (enemyType == Enemy_Type.enemy_type2 && m_EnemySpeicalAI.enemySpeicalAIType == Enemy_Speical_AI_Type.Enemy_SpeicalAI_AIType2) {
            if (Mathf.Abs(m_Target.transform.position.x - transform.position.x) <= judgeTemp) {
                // Attacks are rate limited by attackSpeed seconds since the last attack or shot;
                // isAttacking then blocks this method until the finish callback.
                if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.attackSpeed) {
                    m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Attack);
                    attackStartTime = Time.time;
                    isAttacking = true;
                }
            }
        }
        else {
            if (distance < m_EnemyAIData.attackDistance) {
                if (attackStartTime == 0 || Time.time - attackStartTime >= m_EnemyAIData.attackSpeed) {
                    // Enemy type9 uses the third attack animation; all others use the normal one.
                    m_EnemyControll.MAnimator.SetTrigger(enemyType == Enemy_Type.enemy_type9
                        ? m_EnemyControll.ani_Attack3 : m_EnemyControll.ani_Attack);
                    attackStartTime = Time.time;
                    isAttacking = true;
                }
            }
        }
    }

    protected virtual void RealAttack() {
        AttackCallBack();
    }

    /// <summary>
    /// Fires through EnemyShoot and restarts the cooldown from the moment of the shot, not from
    /// when the animation started.
    /// </summary>
    public void AttackCallBack() {
            m_Shoot.Shoot(m_EnemyControll);
        attackStartTime = Time.time;

    }

    public void AttackFinishCallBack() {
        isAttacking = false;
    }

    private void clearToAttack() {
        enemyAI = Enemy_AIR_AI.air_ai_attack;
        m_AttackTemp = 0;
    }

    private void clearToTarget() {
        enemyAI = Enemy_AIR_AI.air_ai_target;
        m_IdleTemp = 0;
        m_AttackTemp = 0;
    }

    private void clearToIdle() {
        enemyAI = Enemy_AIR_AI.air_ai_idle;
        // Random idle length between the data's min and max before chasing resumes.
        m_IdleTemp = UnityEngine.Random.Range(m_EnemyAIData.minIdleTime, m_EnemyAIData.maxIdleTime);
    }

    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical) {
        // Ignores hits once dead or out of hp, so a hit on a dying enemy adds no effects or second
        // death.
        if (m_EnemyAIData.isDead || m_EnemyAIData.DataHp <= 0) return;
        // Scales damage by a random 0.8 to 1.2 and truncates. The integer Range(1, 101) yields 1
        // to 100, so critical acts as a percent chance that doubles the value. Example: 50 times
        // 1.1 is 55, and a critical makes it 110.
        damage = (int)(damage * UnityEngine.Random.Range(0.8f, 1.2f));
        int tempCritical = UnityEngine.Random.Range(1, 101);
        if (tempCritical <= critical) {
            damage *= 2;
            damageType = DAMAGE_TYPE_ENUM.damage_type_critical;
        }
        m_EnemyAIData.Damage(damage);
        LevelManager.Instance.sceneCamera.StartShake(0.1f, 0.1f);
        if (!this.name.Contains("Enemy18")) {
            // The integer range picks hurt1 or hurt2; objects named with Enemy18 skip the hurt
            // animation and sound.
            m_EnemyControll.MAnimator.SetTrigger("hurt" + UnityEngine.Random.Range(1, 3));
            GameAudioManager.PlayBGM("enemy_hurt");
        }
        if (UIManager.playerInfo.characterid != 2) {
            // Hit effect prefab name is built from the player's character id; character 2 spawns
            // none.
            UIManager.playerSpawnPool.Spawn("Pig" + UIManager.playerInfo.characterid + "AttackHurtEffect", transform.position, Quaternion.identity);
        }
        if (damageType == DAMAGE_TYPE_ENUM.damage_type_normal) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerNormalDamageNumber, gameObject);
        }
        else if(damageType == DAMAGE_TYPE_ENUM.damage_type_skill) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerSkillDamageNumber, gameObject);
        }
        else if (damageType == DAMAGE_TYPE_ENUM.damage_type_critical) {
            FontCreate.Instance.ShowNumber(damage, FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber, gameObject);
        }
            StartCoroutine(m_EnemyAIData.OnHurt());
        // Death is checked after the hurt coroutine starts, so the hurt reaction and death can
        // both begin on the killing hit.
        if (m_EnemyAIData.DataHp <= 0) {
            Dead();
        }
    }

    public void TakeDamage(GameObject obj, int damage, DAMAGE_TYPE_ENUM damageType, int critical, bool canDodge) {}

    /// <summary>
    /// Left facing turns the model to yaw -90 (-60 for Enemy18) and puts the muzzle at +tempX;
    /// right facing uses yaw 90 and -tempX, keeping the muzzle on the front side.
    /// </summary>
    private void RotateLookAtTarget() {
        if (m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left) {
            if (this.name.Contains("Enemy18")) {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0, -60f, 0);
            }
            else {
                m_EnemyControll.MTransform.localEulerAngles = new Vector3(0, -90f, 0);
            }
            m_Shoot.m_Muzzle.localPosition = new Vector3(tempX, m_Shoot.m_Muzzle.localPosition.y, m_Shoot.m_Muzzle.localPosition.z);
        }
        else {
            m_EnemyControll.MTransform.localEulerAngles = new Vector3(0, 90, 0);
            m_Shoot.m_Muzzle.localPosition = new Vector3(-tempX, m_Shoot.m_Muzzle.localPosition.y, m_Shoot.m_Muzzle.localPosition.z);
        }
    }

    /// <summary>
    /// Takes the enemy out of play without killing it: it stops being the player's target, is
    /// marked dead so Update stops, idles, and moves to the Object layer. Build undoes these
    /// changes.
    /// </summary>
    public void OnWrap() {
        if (PlayerController.curPlayer.target == transform) {
            PlayerController.curPlayer.target = null;
        }
        enemyAI = Enemy_AIR_AI.air_ai_speical;
        m_EnemyAIData.isDead = true;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Idle);
        gameObject.layer = LayerMask.NameToLayer("Object");
    }

    public void Dead() {
         StartCoroutine(DeadYield());
    }

    /// <summary>
    /// Runs synchronously until the first wait: marks dead, drops an ADChest at the ad anchor and
    /// despawns that anchor, turns on gravity so the body falls, plays the die animation, disables
    /// special AI, and removes the enemy from level lists and kill triggers. After dieTime it plays
    /// the death sound and effect, then after about 1.1 more seconds disables the animator and
    /// controller and returns the object to the pool.
    /// </summary>
    public IEnumerator DeadYield() {
        if (PlayerController.curPlayer.target == transform) {
            PlayerController.curPlayer.target = null;
        }
        m_EnemyAIData.isDead = true;//先标记
        if (m_EnemyAIData.ad) {
            Transform ad = UIManager.enemySpawnPool.Spawn("ADChest", new Vector2(m_EnemyAIData.ad.position.x, m_EnemyAIData.ad.position.y), Quaternion.identity);
            ad.GetComponent<ADChest>().Play();
            // The anchor is reparented to the pool before despawning it, so it leaves this enemy's
            // hierarchy.
            m_EnemyAIData.ad.parent = UIManager.enemySpawnPool.transform;
            UIManager.enemySpawnPool.Despawn(m_EnemyAIData.ad);
            m_EnemyAIData.ad = null;
        }
        m_EnemyControll.MRigidbody.useGravity = true;
        m_EnemyControll.MAnimator.SetTrigger(m_EnemyControll.ani_Die);
        if (GetComponent<EnemySpeicalAI>() != null) {
            GetComponent<EnemySpeicalAI>().enabled = false;
        }
        this.gameObject.layer = LayerMask.NameToLayer("Object");
        LevelManager.Instance.enemies.Remove(m_EnemyAIData);
        if (LevelManager.Instance.forceBattleTrigger != null) {
            LevelManager.Instance.forceBattleTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.forceMovingBattlerTrigger != null) {
            LevelManager.Instance.forceMovingBattlerTrigger.KillEnemy(transform);
        }
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_EXPChallenge) {
            LevelManager.Instance.sceneManager.challengeTrigger.KillEnemy(transform);
        }
        yield return new WaitForSeconds(m_EnemyAIData.dieTime);
        if(m_EnemyAIData.deadEffectName.Equals("Effect_EnemyDeath1")) {
            StartCoroutine(m_EnemyAIData.OnDead());
        }
        GameAudioManager.PlayBGM("enemy_dead");
        Transform t = UIManager.enemySpawnPool.Spawn(m_EnemyAIData.deadEffectName);
        // Effect appears at the deadPos anchor when one is set, otherwise at the enemy's position.
        if (m_EnemyAIData.deadPos) {
            t.transform.position = m_EnemyAIData.deadPos.position;
        }
        else {
            t.transform.position = this.transform.position;
        }
        
        yield return new WaitForSeconds(1f);
        m_EnemyControll.MAnimator.enabled = false;
        yield return new WaitForSeconds(0.1f);
        m_EnemyControll.enabled = false;
        UIManager.enemySpawnPool.Despawn(transform);

    }
}
