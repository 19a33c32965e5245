/*
 * Opens the challenge panel and starts a mini-game from it. OpenChallengeUI instantiates the
 * prefab, stores the close callback and runs Init, which may show an ad. A button then calls
 * Challenge with a numeric mini-game index, and its coroutine spends 3 stamina, saves the player,
 * loads the MiniGame scene and closes both panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChallengeUIManager : GameCtrlBase
{
	public static GameObject OpenChallengeUI(GameObject parent, Action _onClose)
	{
		GameObject gameObject = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/ChallengePanel"));
		gameObject.name = "ChallengePanel";
		ChallengeUIManager component = gameObject.GetComponent<ChallengeUIManager>();
		component.onClose = _onClose;
		component.Init();
		return gameObject;
	}

	protected override void Init()
	{
		if (UIManager.adEnable)
		{
			// Range(0, 100) on ints yields 0 to 99, so the ad plays for 76 of 100 values, and only
			// for non-VIP players.
			if (!UIManager.playerInfo.vip && UnityEngine.Random.Range(0, 100) <= 75)
			{
				ADManager.PlayInterstitialAd(null, null);
			}
		}
		base.Init();
	}

	public void Challenge(string index)
	{
		GameAudioManager.PlayBGM("ui_start");
		StartCoroutine(ChallengeDelay(index));
	}

	public IEnumerator ChallengeDelay(string index)
	{
		if (UIManager.playerInfo.sp < 3)
		{
			MessageBoxCtrl.ShowUp("体力不足!", null);
			yield break;
		}
		// int.Parse throws on a non-numeric index, and that happens before any stamina is spent.
		MINIGAMETYPE type = (MINIGAMETYPE)int.Parse(index);
		MiniGameManager.miniGameType = type;
		UIManager.playerInfo.sp -= 3;
		UIManager.playerInfo.lastRestoreSpTime = DateTime.Now.ToString();
		LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		base["sp"].target.gameObject.SetActive(true);
		base["mask"].target.gameObject.SetActive(true);
		UIManager.currentCommonPanel.UpdateUI();
		yield return new WaitForSeconds(0.5f);
		Loading.NextScene = "MiniGame";
		Loading.EnterLoadingScene();
		UIManager.currentCommonPanel.Close();
		onClose = null;
		Close();
	}
}
