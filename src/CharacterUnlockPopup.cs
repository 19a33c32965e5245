/*
 * Popup that sells a bundle through PurchaseManager. OpenCharacterUnlockPopup creates it under the
 * popup root and keeps the caller's callback. Purchase shows the fixed reward set and closes
 * itself from the store's success callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterUnlockPopup : GameCtrlBase
{
	private Action onPurchase;

	public static GameObject OpenCharacterUnlockPopup(Action onPurchase)
	{
		GameObject gameObject = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainMenu/CharacterUnlockPopup"));
		gameObject.name = "CharacterUnlockPopup";
		CharacterUnlockPopup component = gameObject.GetComponent<CharacterUnlockPopup>();
		component.onPurchase = onPurchase;
		return gameObject;
	}

	public void Purchase()
	{
		PurchaseManager.SharedInstance.Purchase(6, new Action(delegate
		{
			Dictionary<int, int> reward = new Dictionary<int, int>
			{
				{
					22,
					1
				},
				{
					23,
					1
				},
				{
					24,
					1
				},
				{
					25,
					1
				},
				{
					26,
					1
				},
				{
					40,
					3000
				},
				{
					42,
					60
				},
				{
					39,
					3
				},
				{
					41,
					50
				},
				{
					38,
					3
				},
				{
					37,
					3
				}
			};
			// onPurchase is handed to the reward popup rather than called here.
			GainRewardPopup.OpenGainRewardPopup(reward, onPurchase);
			Close();
		}), null);
	}
}
