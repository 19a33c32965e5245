/*
 * Builds the 28-day sign-in popup with one SignUpItem per day, and every item shares the same
 * claim callback. The callback advances lastSignUpDay, marks today claimed, saves, swaps the gain
 * buttons, runs the outer refresh and closes the panel. Gain forwards a claim to the item for the
 * next day.
 */
using System.Collections.Generic;
using UnityEngine;

public class SignUpUIManager : GameCtrlBase
{
	private System.Action OnRefreshUI;

	private List<SignUpItem> signUpList = new List<SignUpItem>();

	public static GameObject ShowSignUpPanel(System.Action OnRefreshUI)
	{
		GameObject obj = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/SignUpPanel"));
		obj.name = "SignUpPanel";
		SignUpUIManager uiCtrl = obj.GetComponent<SignUpUIManager>();
		uiCtrl.OnRefreshUI = OnRefreshUI;
		uiCtrl.Init();
		return obj;
	}

	protected override void Init()
	{
        UIManager.uiPool.Spawn("Effect_Flash").GetComponent<Effect_Flash>().Build();
        InitUI();
		base.Init();
	}

	private void InitUI()
	{
		for (int i = 1; i <= 28; i++)
		{
            // Multiples of 7 go to the special grid at i/7-1, and other days go to the normal grid
            // at child i-1. Day 14 uses special child 1, and day 15 uses normal child 14.
            signUpList.Add(SignUpItem.ShowSignUpItem(i % 7 != 0
                    ? this["normalgrid"].target.transform.GetChild(i - 1).gameObject
                    : this["specialgrid"].target.transform.GetChild(i / 7 - 1).gameObject, i, () =>
				{
					UIManager.playerInfo.lastSignUpDay++;
					UIManager.playerInfo.isSignUped = true;
					LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
					this["btn_gain"].target.gameObject.SetActive(false);
					this["btn_gained"].target.gameObject.SetActive(true);
					OnRefreshUI();
					Close();
				}));
		}
		this["btn_gain"].target.gameObject.SetActive(!UIManager.playerInfo.isSignUped);
		this["btn_gained"].target.gameObject.SetActive(UIManager.playerInfo.isSignUped);
	}

	public void Gain()
	{
		if (UIManager.playerInfo.isSignUped)
		{
			return;
		}
		// signUpList is 0-based, so index lastSignUpDay is the next unclaimed day. lastSignUpDay
		// must stay below 28 for this index.
		signUpList[UIManager.playerInfo.lastSignUpDay].GainReward();
	}
}
