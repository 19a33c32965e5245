/*
 * Pooled reward chest that, once launched by Play, flies out in the player's facing direction,
 * shows a tip for a randomly chosen ad buff, and grants that buff when the player touches it. Play
 * stores the chosen buff index and tip, Update turns on the second box collider and sets the layer
 * after a short delay, and OnTriggerEnter reads the same index to apply the reward. OnDisable
 * resets velocity, layer and that collider, so a respawned chest starts in the same state.
 */
using UnityEngine;

public class ADChest : MonoBehaviour
{
    /// <summary>
    /// 刚体
    /// </summary>
    public Rigidbody curRigidbody;

    /// <summary>
    /// 碰撞体
    /// </summary>
    public BoxCollider[] boxCollider;

    /// <summary>
    /// 广告提示
    /// </summary>
    private Transform adTip;

    /// <summary>
    /// 开始时间
    /// </summary>
    private float startTime;

    /// <summary>
    /// 随机数
    /// </summary>
    private int index;

    /// <summary>
    /// Caches every BoxCollider on this object in component order; later code uses index 1, so the
    /// object needs at least two.
    /// </summary>
    private void Start()
    {
        boxCollider = GetComponents<BoxCollider>();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        //位置
        curRigidbody.AddForce(new Vector3(0.35f * ((int)PlayerController.curPlayer.curDirection), 0.5f), ForceMode.Impulse);
        //随机数
        index = Random.Range(0, UIManager.StADBuffList.Length);
        //广告tip
        adTip = ADTip.ShowADTip(transform, UIManager.StADBuffList[index]);
        //开始时间
        startTime = 0.1f;
    }

    /// <summary>
    /// Counts down the 0.1 set by Play. Once it reaches zero, the second collider is enabled and
    /// the layer is set on every frame after that, so the chest cannot be picked up in the first
    /// tenth of a second after launch. Play scales the impulse's x by the player direction cast to
    /// int, so 1 gives (0.35, 0.5, 0), and integer Random.Range excludes its upper bound, so the
    /// index stays below the list length.
    /// </summary>
    private void Update()
    {
        //时间
        startTime -= Time.deltaTime;
        //时间小于0
        if (startTime <= 0)
        {
            //碰撞体
            boxCollider[1].enabled = true;
            //层级
            gameObject.layer = LayerMask.NameToLayer("SceneObject");
        }
    }

    /// <summary>
    /// 触发
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Only player contact counts; the tip and chest go back to their pools before the reward
        // is applied, and index still holds the buff picked in Play.
        if (other.tag.Equals("Player"))
        {
            //回收
            UIManager.uiPool.Despawn(adTip);
            UIManager.enemySpawnPool.Despawn(transform);
            // Ids outside 1–25 match no case, so the chest is consumed with no reward. Cases 1, 2
            // and 8 change saved player info and persist it at once, while 3–10 only change values
            // on the current player object.
            switch(UIManager.StADBuffList[index].id)
            {
                //金币
                case 1:
                    UIManager.playerInfo.coin += 100;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                    break;
                //钻石
                case 2:
                    UIManager.playerInfo.diamond += 5;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                    break;
                //生命
                case 3:
                    PlayerController.curPlayer.AddHp(1);
                    break;
                //攻击
                case 4:
                    PlayerController.curPlayer.tempAtkRate = 1.5f;
                    break;
                //防御
                case 5:
                    PlayerController.curPlayer.tempDefRate = 1.5f;
                    break;
                //血量
                case 6:
                    PlayerController.curPlayer.tempHpRate = 2;
                    PlayerController.curPlayer.DataHp += PlayerController.curPlayer.DataMaxHp / 2;
                    break;
                //无敌
                case 7:
                    PlayerController.curPlayer.Invincible(6f, true);
                    break;
                //体力
                case 8:
                    UIManager.playerInfo.sp += 10;
                    LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                    break;
                //暴击,1变2倍
                case 9:
                    PlayerController.curPlayer.tempCriRate = 2;
                    break;
                //闪避
                case 10:
                    PlayerController.curPlayer.tempEvdRate = 2;
                    break;
                //永久生命
                case 11:
                case 12:
                case 13:
                    // Permanent buffs load the saved role for the current player type, add to one
                    // extra stat and save it back; here ids 11, 12 and 13 add 10, 20 and 30 extra
                    // hp.
                    DyRole dyRole = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                    dyRole.extraHp += (UIManager.StADBuffList[index].id - 10) * 10;
                    LocalDataService.UpdateDyRole(dyRole);
                    break;
                //永久防御
                case 14:
                case 15:
                case 16:
                    DyRole dyRole5 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                    // Ids 14–16 add 1–3 defence; the attack, critical and evade groups below
                    // follow the same id-minus-offset rule, each giving 1, 2 or 3.
                    dyRole5.extraDef += UIManager.StADBuffList[index].id - 13;
                    LocalDataService.UpdateDyRole(dyRole5);
                    break;
                //永久攻击
                case 17:
                case 18:
                case 19:
                    DyRole dyRole2 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                    dyRole2.extraAtk += UIManager.StADBuffList[index].id - 16;
                    LocalDataService.UpdateDyRole(dyRole2);
                    break;
                //永久暴击
                case 20:
                case 21:
                case 22:
                    DyRole dyRole3 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                    dyRole3.extraCri += UIManager.StADBuffList[index].id - 19;
                    LocalDataService.UpdateDyRole(dyRole3);
                    break;
                //永久闪避
                case 23:
                case 24:
                case 25:
                    DyRole dyRole4 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                    dyRole4.extraEvd += UIManager.StADBuffList[index].id - 22;
                    LocalDataService.UpdateDyRole(dyRole4);
                    break;
            }
        }
    }

    /// <summary>
    /// 禁用
    /// </summary>
    private void OnDisable()
    {
        //刚体速度
        curRigidbody.velocity = Vector3.zero;
        //层级
        gameObject.layer = LayerMask.NameToLayer("SceneObject");
        //触发碰撞体
        boxCollider[1].enabled = false;
    }
}
