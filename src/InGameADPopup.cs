/*
 * Shows a popup that offers one buff in exchange for watching an ad, and applies that buff when
 * the ad ends. OpenInGameADPopup builds the popup, stores the buff and the close callback, and
 * runs Init. Init fills in the labels and stops the player's movement input. PlayVideoAD then
 * closes the popup and calls OnADReward, which picks the effect from the buff id.
 */
using UnityEngine;

/// <summary>
/// 游戏中的广告弹窗(游戏停止)
/// </summary>
public class InGameADPopup : GameCtrlBase
{
    private StADBuff stADBuff;
    private System.Action OnRefreshUI;

    /// <summary>
    /// Creates a new instance of the prefab under the popup root on each call. The buff and close
    /// callback must be assigned before Init, because InitUI reads stADBuff.
    /// </summary>
    public static GameObject OpenInGameADPopup(StADBuff stADBuff, System.Action onClose)
    {
        GameObject go = NGUITools.AddChild(UIManager.popupRoot, (GameObject)Resources.Load("UIPrefabs/MainGame/InGameADPopup"));
        go.name = "InGameADPopup";
        InGameADPopup gameCtrl = go.GetComponent<InGameADPopup>();
        gameCtrl.stADBuff = stADBuff;
        gameCtrl.onClose = onClose;
        gameCtrl.Init();
        return go;
    }
    protected override void Init()
    {
        InitUI();

        // Sends a zero vector to the joystick input so the player does not keep moving while the
        // popup is open.
        PlayerController.curPlayer.InputJoystick(Vector2.zero);

        base.Init();
    }
    private void InitUI()
    {
        this["icon"].Set("buff" + stADBuff.id);
        this["name"].Set(stADBuff.name);
        this["info"].Set(stADBuff.info);
    }
    public void PlayVideoAD()
    {
        // VIP players get the reward at once without an ad. In both paths Close runs before
        // OnADReward.
        if (UIManager.playerInfo.vip)
        {
            Close();
            OnADReward();
        }
        else
        {
            // The reward is granted only from the callback passed as the first argument. The
            // second argument is null.
            ADManager.PlayInterstitialAd(delegate
            {
                Close();
                OnADReward();
            }, null);
        }
    }
    private void OnADReward()
    {
        // Ids 1, 2 and 8 change playerInfo and save it. Ids 3 to 7, 9 and 10 act only on the
        // current player object. Ids 11 to 25, in groups of three, raise a stored stat on the
        // current character's DyRole record and save it. Any other id does nothing.
        switch (stADBuff.id)
        {
            case 1:
                UIManager.playerInfo.coin += 100;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                break;
            case 2:
                UIManager.playerInfo.diamond += 5;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                break;
            case 3:
                PlayerController.curPlayer.AddHp(1.0f);
                break;
            case 4:
                PlayerController.curPlayer.tempAtkRate = 1.5f;
                break;
            case 5:
                PlayerController.curPlayer.tempDefRate = 1.5f;
                break;
            case 6:
                PlayerController.curPlayer.tempHpRate = 2.0f;
                // Adds half of max HP to current HP. For example, a max of 200 adds 100.
                PlayerController.curPlayer.DataHp += (PlayerController.curPlayer.DataMaxHp / 2);
                break;
            case 7:
                PlayerController.curPlayer.Invincible(6.0f, true);
                break;
            case 8:
                UIManager.playerInfo.sp += 10;
                LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
                break;
            case 9:
                PlayerController.curPlayer.tempCriRate = 2.0f;
                break;
            case 10:
                PlayerController.curPlayer.tempEvdRate = 2.0f;
                break;
            case 11:
            case 12:
            case 13:
                // The character record is looked up by the current player type, cast to int.
                DyRole role1 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                // Id 11 adds 10, 12 adds 20 and 13 adds 30.
                role1.extraHp += (stADBuff.id - 10) * 10;
                LocalDataService.UpdateDyRole(role1);
                break;
            case 14:
            case 15:
            case 16:
                DyRole role2 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                // Id 14 adds 1, 15 adds 2 and 16 adds 3. The groups below follow the same pattern.
                role2.extraDef += (stADBuff.id - 13);
                LocalDataService.UpdateDyRole(role2);
                break;
            case 17:
            case 18:
            case 19:
                DyRole role3 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                role3.extraAtk += (stADBuff.id - 16);
                LocalDataService.UpdateDyRole(role3);
                break;
            case 20:
            case 21:
            case 22:
                DyRole role4 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                role4.extraCri += (stADBuff.id - 19);
                LocalDataService.UpdateDyRole(role4);
                break;
            case 23:
            case 24:
            case 25:
                DyRole role5 = LocalDataService.GetDyRoleByStId((int)LevelManager.Instance.MPlayerType);
                role5.extraEvd += (stADBuff.id - 22);
                LocalDataService.UpdateDyRole(role5);
                break;

        }
    }
}
