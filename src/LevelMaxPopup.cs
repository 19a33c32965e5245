/*
 * Offers to raise a role to full level through purchase 7. The popup shows current level, hp and
 * atk beside projected values, and on success it runs OnUpgrade and closes. The factory stores
 * both role objects before Init, because InitUI reads them.
 */
using System;
using UnityEngine;

public class LevelMaxPopup : GameCtrlBase
{
    private StRole stRole;

    private DyRole dyRole;

	private System.Action OnUpgrade;

	public static GameObject ShowLevelMaxPopup (StRole stRole, DyRole dyRole, System.Action OnUpgrade)
	{
		GameObject popup = NGUITools.AddChild (UIManager.popupRoot, Resources.Load<GameObject> ("UIPrefabs/MainMenu/LevelMaxPopup"));
		popup.name = "LevelMaxPopup";
		LevelMaxPopup popupScript = popup.GetComponent<LevelMaxPopup> ();
        popupScript.stRole = stRole;
        popupScript.dyRole = dyRole;
        popupScript.OnUpgrade = OnUpgrade;
		popupScript.Init ();
		return popup;
	}

    protected override void Init()
    {
        InitUI();
        base.Init();
    }

    private void InitUI()
    {
        this["lv"].Set("LV." + dyRole.level);
        this["hp"].Set(dyRole.hp);
        // Projects to level 40 at +20 hp per missing level, e.g. level 35 with 300 hp shows 300 +
        // 20*5 = 400.
        this["maxhp"].Set(dyRole.hp + 20 * (40 - dyRole.level));
        this["atk"].Set(dyRole.atk);
        // Same projection for attack at +10 per level: level 35 with 50 atk shows 100.
        this["maxatk"].Set(dyRole.atk + 10 * (40 - dyRole.level));
        // Icon sprites for roles sit 20 numbers above the role id.
        this["roleicon"].Set("card" + (stRole.id + 20));
        this["name"].Set("pig" + stRole.id);
        // The [FCF423FF]...[-] tags color the role name and the full-level phrase.
        this["label"].Set("英雄也需要一点额外帮助?\n每个英雄在冒险旅途中~都会有需要一点额外的帮助好让他们克服困难的时候!!\n购买礼包立即让[FCF423FF]" + stRole.name + "[-]提升至[FCF423FF]满级[-]~");
    }

    public void Purchase ()
	{
		PurchaseManager.SharedInstance.Purchase (7, () => {
            OnUpgrade();
            Close();
        }, null);
	}
}
