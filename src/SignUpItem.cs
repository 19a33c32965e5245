/*
 * Shows one day of the sign-in reward calendar, loaded by its 1-based day number. InitUI draws the
 * reward, the day label and a star on every seventh day, and starts the card tween on the
 * highlighted day. UpdateUI marks days up to lastSignUpDay as gained. GainReward grants only the
 * next unclaimed day and passes a callback to the reward popup that refreshes the outer panel and
 * then this item.
 */
using UnityEngine;

public class SignUpItem : GameCtrlBase
{
	private StSignUp stSignUp;

	private System.Action OnRefreshUI;

	public TweenScale cardTs;

	public static SignUpItem ShowSignUpItem(GameObject parent, int _index, System.Action OnRefreshUI)
	{
		GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/SignUpItem"));
		obj.name = "SignUpItem";
		SignUpItem uiCtrl = obj.GetComponent<SignUpItem>();
		uiCtrl.stSignUp = LocalDataService.GetStSignUpById(_index);
		uiCtrl.OnRefreshUI = OnRefreshUI;
		uiCtrl.Init();
		return uiCtrl;
	}

	protected override void Init()
	{
		InitUI();
		UpdateUI();

        base.Init();
	}

	private void InitUI()
	{
		this["icon"].Set("card" + stSignUp.rewardid);
		this["name"].Set(UIManager.rewardNames[stSignUp.rewardid] + " x" + stSignUp.count);
		this["day"].Set("第" + stSignUp.id + "天");
		this["star"].target.gameObject.SetActive(stSignUp.id % 7 == 0);

		// After today's claim, day lastSignUpDay is highlighted. Before it, day lastSignUpDay+1 is
		// highlighted: with lastSignUpDay 3 and no claim today, day 4 is highlighted.
		if (UIManager.playerInfo.isSignUped)
		{
			if (stSignUp.id == UIManager.playerInfo.lastSignUpDay)
			{
				cardTs.PlayForward();
			}
		}
		else
		{
			if (stSignUp.id == UIManager.playerInfo.lastSignUpDay + 1)
			{
				cardTs.PlayForward();
			}
		}
	}

	private void UpdateUI()
	{
		this["gained"].target.gameObject.SetActive(stSignUp.id <= UIManager.playerInfo.lastSignUpDay);
	}

	public void GainReward()
	{
		// Any other day, or any day once today is claimed, only shows a message naming that day's
		// reward.
		if (UIManager.playerInfo.isSignUped || stSignUp.id != UIManager.playerInfo.lastSignUpDay + 1)
		{
			MessageBoxCtrl.ShowUp("第" + stSignUp.id + "天奖励 : " + UIManager.rewardNames[stSignUp.rewardid] + " x" + stSignUp.count);
			return;
		}
		else
        {
			GainRewardPopup.OpenGainRewardPopup(new System.Collections.Generic.Dictionary<int, int>() { { stSignUp.rewardid, stSignUp.count } }
			, () => {
				// The callback from SignUpUIManager increments lastSignUpDay and saves, so the
				// UpdateUI that follows marks this day as gained.
				OnRefreshUI();
				UpdateUI();
			});
        }
	}
}
