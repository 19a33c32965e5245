/*
 * Holds an enemy's stats and tuning values and drives its material effects. Build stores the
 * GameData, starts OnInit, rerolls range and attack speed, and rebuilds the EnemyLeftOrRightFind
 * and EnemyFlyFollow components on the object. OnInit gathers the renderer materials into one list
 * that OnHurt, OnDead and the per-frame fades in Update all write to: an emission fade for half a
 * second after spawning, and a dissolve after death. Damage applies hits or heals to Data.Hp,
 * clamped between 0 and MaxHp, and returns the amount actually applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAIData : MonoBehaviour
{
    public Enemy_Type_Enum enemyIndex;

    public GameData Data;

    [SerializeField]
    private float m_SpeedX;

    public bool isCreate;

    public bool isDeadEffect;

    public bool isHide;

    public bool isDead;

    public float iIdleTime = 1f;

    public float minIdleTime = 2f;

    public float maxIdleTime = 3f;

    public float minMoveTime = 2f;

    public float maxMoveTime = 3f;

    public float attackDistance = 2f;

    public float warningDistance = 5f;

    public float attackSpeed = 1.3f;

    public float dieTime = 1.3f;

    public float movementSpeedRate = 1f;

    public float warningDistanceRate = 1f;

    /// <summary>
    /// Ranged is the default, so unless this is set to melee, RandomData only ever lengthens the
    /// attack range.
    /// </summary>
    public Enemy_AttackType_Enum attackType = Enemy_AttackType_Enum.enemy_attacktype_remote;

    [SerializeField]
    private EnemyLeftOrRightFind find;

    [SerializeField]
    private EnemyFlyFollow follow;

    public Transform deadPos;

    public string deadEffectName;

    private List<Material> materials = new List<Material>();

    /// <summary>
    /// Alpha of the spawn emission, faded from 1 to 0 by OnCreate.
    /// </summary>
    private float color = 1f;

    /// <summary>
    /// Alpha 0 is the resting emission and alpha 1 is the hurt flash; only the alpha differs.
    /// </summary>
    private Color normalColor = new Color(1f, 1f, 1f, 0f);

    private Color hurtColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// The dissolve amount, counted down from 3.5 to 0 by OnDeadEffect.
    /// </summary>
    private float value = 3.5f;

    public List<SkinnedMeshRenderer> skinnedMeshRenderers;

    public List<MeshRenderer> meshRenderers;

    public Transform center;

    public Transform ad;

    public Transform adPos;

    public bool invincible;

    public bool isSlowDown;

    public float MSpeedX => m_SpeedX;

    private float baseAttackDistance;

    private float baseAttackSpeed;

    private void Awake()
    {
        // The values set in the inspector are kept as the base, so each RandomData call rolls
        // around them rather than drifting from earlier rolls.
        baseAttackDistance = attackDistance;
        baseAttackSpeed = attackSpeed;
    }

    public void Build(GameData data)
    {
        Data = data;
        foreach (Material material in materials)
        {
            material.SetColor("_Emission", normalColor);
        }
        // The coroutine runs at once up to its first yield, so the materials are gathered and
        // isCreate is true before Build continues.
        StartCoroutine(OnInit());
        RandomData();
        // A serialized reference is used if set; otherwise the component is looked up and cached.
        // Either way Build runs only if one exists.
        if (!find)
        {
            find = base.gameObject.GetComponent<EnemyLeftOrRightFind>();
            if ((bool)find)
            {
                find.Build();
            }
        }
        else
        {
            find.Build();
        }
        if (!follow)
        {
            follow = base.gameObject.GetComponent<EnemyFlyFollow>();
            if ((bool)follow)
            {
                follow.Build();
            }
        }
        else
        {
            follow.Build();
        }
        isDead = false;
    }

    public void InitAdRewardEnemy()
    {
        if ((bool)adPos)
        {
            // The chest is spawned only when adPos is set. It is parented under adPos with zeroed
            // local position, rotation and unit scale, so it moves with adPos.
            ad = UIManager.enemySpawnPool.Spawn("GoldChest");
            ad.parent = adPos;
            ad.localPosition = Vector3.zero;
            ad.localEulerAngles = Vector3.zero;
            ad.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Randomises range and attack speed per spawn, around the values the enemy was made with.
    /// Melee range changes by ±0.25; ranged range only grows, by 0.25 to 0.5, so with the default 2
    /// it ends between 2.25 and 2.5, however often it is built.
    /// </summary>
    private void RandomData()
    {
        if (attackType == Enemy_AttackType_Enum.enemy_attacktype_melee)
        {
            attackDistance = baseAttackDistance + UnityEngine.Random.Range(-0.25f, 0.25f);
        }
        else
        {
            attackDistance = baseAttackDistance + UnityEngine.Random.Range(0.25f, 0.5f);
        }
        // With the default 1.3, attack speed ends between 1.15 and 1.45.
        attackSpeed = baseAttackSpeed + UnityEngine.Random.Range(-0.15f, 0.15f);
    }

    private IEnumerator OnInit()
    {
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRenderers)
        {
            for (int j = 0; j < skinnedMeshRenderer.materials.Length; j++)
            {
                materials.Add(skinnedMeshRenderer.materials[j]);
            }
        }
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            for (int k = 0; k < meshRenderer.materials.Length; k++)
            {
                materials.Add(meshRenderer.materials[k]);
            }
        }
        foreach (Material material in materials)
        {
            material.SetFloat("_Dead", 0f);
        }
        isCreate = true;
        color = 1f;
        // OnCreate lowers color by 2 per second, so 1 reaches 0 at about the end of this 0.5
        // second window.
        yield return new WaitForSeconds(0.5f);
        isCreate = false;
    }

    private void OnCreate()
    {
        if (isCreate)
        {
            // For example, at 60 frames per second each frame lowers it by about 0.033. It is
            // clamped at 0, so it never goes negative.
            color -= Time.deltaTime * 2f;
            if (color <= 0f)
            {
                color = 0f;
            }
            foreach (Material material in materials)
            {
                material.SetColor("_Emission", new Color(1f, 1f, 1f, color));
            }
        }
    }

    public IEnumerator OnHurt()
    {
        foreach (Material material in materials)
        {
            material.SetColor("_Emission", hurtColor);
        }
        // The hurt flash lasts 0.05 seconds, and then the emission goes back to alpha 0.
        yield return new WaitForSeconds(0.05f);
        foreach (Material material2 in materials)
        {
            material2.SetColor("_Emission", normalColor);
        }
    }

    public IEnumerator OnDead()
    {
        isDeadEffect = true;
        foreach (Material material in materials)
        {
            material.SetFloat("_Dead", 1f);
        }
        // Resetting to 3.5 lets the dissolve replay on each death.
        value = 3.5f;
        yield return new WaitForSeconds(1f);
        isDeadEffect = false;
    }

    private void OnDeadEffect()
    {
        if (isDeadEffect)
        {
            // The rate is 3.5 × 1.5 = 5.25 per second, so 3.5 reaches 0 after about 0.67 seconds,
            // inside the 1 second isDeadEffect window.
            value -= Time.deltaTime * 3.5f * 1.5f;
            if (value <= 0f)
            {
                value = 0f;
            }
            foreach (Material material in materials)
            {
                material.SetFloat("_Dissolve", value);
            }
        }
    }

    public void OnWrap()
    {
        // This looks the components up again instead of using the cached find and follow fields.
        EnemyLeftOrRightFind component = GetComponent<EnemyLeftOrRightFind>();
        if (component != null)
        {
            component.OnWrap();
        }
        EnemyFlyFollow component2 = GetComponent<EnemyFlyFollow>();
        if (component2 != null)
        {
            component2.OnWrap();
        }
    }

    public void SlowDown()
    {
        StartCoroutine(OnSlowDown());
    }

    public IEnumerator OnSlowDown()
    {
        // isSlowDown stays true for 3 seconds after each call.
        isSlowDown = true;
        yield return new WaitForSeconds(3f);
        isSlowDown = false;
    }

    private void Update()
    {
        // Both fades run only while their flags are set by OnInit or OnDead.
        OnCreate();
        OnDeadEffect();
    }

    /// <summary>
    /// These properties read and write Data directly, so Build must have run before any of them is
    /// used.
    /// </summary>
    public int DataAttack
    {
        get
        {
            return Data.Attack;
        }
        set
        {
            Data.Attack = value;
        }
    }

    public int DataDefense
    {
        get
        {
            return Data.Defense;
        }
        set
        {
            Data.Defense = value;
        }
    }

    public int DataHp
    {
        get
        {
            return Data.Hp;
        }
        set
        {
            Data.Hp = value;
        }
    }

    public int DataMaxHp
    {
        get
        {
            return Data.MaxHp;
        }
        set
        {
            Data.MaxHp = value;
        }
    }

    public int DataDodge
    {
        get
        {
            return Data.Dodge;
        }
        set
        {
            Data.Dodge = value;
        }
    }

    public int DataCritical
    {
        get
        {
            return Data.Critical;
        }
        set
        {
            Data.Critical = value;
        }
    }

    /// <summary>
    /// A positive value deals damage and a negative value heals. For example, with Hp 10 and damage
    /// 15, Hp drops to 0 and the call returns 10. With Hp 5 and damage 3, Hp becomes 2 and it
    /// returns 3.
    /// </summary>
    public int Damage(int damage)
    {
        if (damage >= 0)
        {
            if (damage > DataHp)
            {
                int dataHp = DataHp;
                DataHp = 0;
                return dataHp;
            }
            DataHp -= damage;
            return damage;
        }
        // For example, with Hp 8, MaxHp 10 and damage −5: 8 + 5 = 13 ≥ 10, so Hp is set to 10 and
        // the call returns −2. With damage −1 and Hp 5, Hp becomes 6 and it returns −1.
        if (DataHp - damage >= DataMaxHp)
        {
            int healed = DataHp - DataMaxHp;
            DataHp = DataMaxHp;
            return healed;
        }
        DataHp -= damage;
        return damage;
    }
}
