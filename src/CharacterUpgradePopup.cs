/*
 * Shows a hero's current and next-level stats and levels it up. OpenCharacterUpgradePopup sets the
 * static and saved role data and the callback, then Init starts a delayed ad and fills the labels.
 * Upgrade spends cards and coin, saves both the player and the role, notifies the caller through
 * OnUpgrade and redraws. UpgradeToMax jumps the role to level 40 through LevelMaxPopup, and the
 * popup closes once level 40 is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterUpgradePopup : GameCtrlBase
{
	private StRole stRole;

	private DyRole dyRole;

	private Action OnUpgrade;

	public static GameObject OpenCharacterUpgradePopup(StRole stRole, DyRole dyRole, Action OnUpgrade)
	{
		GameObject gameObject = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/CharacterUpgradePopup"));
		gameObject.name = "CharacterUpgradePopup";
		CharacterUpgradePopup component = gameObject.GetComponent<CharacterUpgradePopup>();
		component.stRole = stRole;
		component.dyRole = dyRole;
		component.OnUpgrade = OnUpgrade;
		component.Init();
		return gameObject;
	}

	protected override void Init()
	{
		StartCoroutine(PlayAD());
		InitUI();
		base.Init();
	}

	private void InitUI()
	{
		// Reloads the saved role, which replaces the dyRole passed to OpenCharacterUpgradePopup,
		// so each redraw after an upgrade reads the stored values.
		dyRole = LocalDataService.GetDyRoleByStId(stRole.id);
		base["lv"].Set("LV." + dyRole.level);
		base["nextlv"].Set("LV." + (dyRole.level + 1));
		base["hp"].Set(dyRole.hp);
		base["nexthp"].Set(dyRole.hp + 20);
		base["atk"].Set(dyRole.atk);
		base["nextatk"].Set(dyRole.atk + 10);
		base["roleicon"].Set("card" + (stRole.id + 20));
		base["name"].Set("pig" + stRole.id);
		base["currentcard"].Set(dyRole.card);
		base["maxcard"].Set("/" + MyTools.CalcLevelUpCard(dyRole.level + 1));
		// The bar width is capped at 230, so 15 of 30 cards gives 115 and 40 of 30 cards gives
		// 230.
		base["cardprogress"].Set((dyRole.card >= MyTools.CalcLevelUpCard(dyRole.level + 1)) ? 230f : ((float)dyRole.card / (float)MyTools.CalcLevelUpCard(dyRole.level + 1) * 230f));
		base["cardicon"].Set("card" + (stRole.id + 4));
		base["price"].Set(MyTools.CalcLevelUpCoin(dyRole.level + 1));
	}

	private IEnumerator PlayAD()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
		if (UIManager.adEnable && !UIManager.playerInfo.vip)
		{
			ADManager.PlayInterstitialAd(null, null);
		}
	}

	public void Upgrade()
	{
		if (dyRole.card < MyTools.CalcLevelUpCard(dyRole.level + 1))
		{
			MessageBoxCtrl.ShowUp("材料不足!", null);
			return;
		}
		if (UIManager.playerInfo.coin < MyTools.CalcLevelUpCoin(dyRole.level + 1))
		{
			MessageBoxCtrl.ShowUp("金币不足!", null);
			return;
		}
		// Both costs are checked before either is spent. Coin is saved before the role, and both
		// costs use level + 1 as read before level++.
		UIManager.playerInfo.coin -= MyTools.CalcLevelUpCoin(dyRole.level + 1);
		LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		UIManager.currentCommonPanel.UpdateUI();
		dyRole.card -= MyTools.CalcLevelUpCard(dyRole.level + 1);
		dyRole.level++;
		MyTools.CalcRoleProperty(dyRole, UIManager.playerInfo);
		LocalDataService.UpdateDyRole(dyRole);
		OnUpgrade();
		InitUI();
		if (dyRole.level >= 40)
		{
			Close();
		}
	}

	/// <summary>
	/// Offers the level cap for purchase; once paid this hero goes straight to level 40, keeping
	/// its cards and coin.
	/// </summary>
	public void UpgradeToMax()
	{
		LevelMaxPopup.ShowLevelMaxPopup(stRole, dyRole, () =>
		{
			dyRole = LocalDataService.GetDyRoleByStId(stRole.id);
			dyRole.level = 40;
			MyTools.CalcRoleProperty(dyRole, UIManager.playerInfo);
			LocalDataService.UpdateDyRole(dyRole);
			OnUpgrade();
			// The Unity object test skips Close when the popup was already destroyed before the
			// callback ran.
			if (this)
			{
				Close();
			}
		});
	}
}
