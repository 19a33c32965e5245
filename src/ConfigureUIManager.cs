/*
 * Builds the pre-level panel for one stage. The factory stores the stage record and close
 * callback, then Init fills the labels from that record and adds a lucky circle. StartGame plays
 * the ui_start clip and starts a coroutine that spends 6 stamina, writes the stage into the shared
 * game data and saves the player. After 1.1 seconds the coroutine starts loading the Shooting2D
 * scene and closes the other open menus, the common panel and this panel.
 */
using UnityEngine;

public class ConfigureUIManager : GameCtrlBase
{
	private StMap stMap;

	private DyRole dyRole;

	public static GameObject OpenConfigurePanel(GameObject parent, StMap _stMap, System.Action _onClose)
	{
		GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Map/ConfigurePanel"));
		obj.name = "ConfigurePanel";
		ConfigureUIManager uiCtrl = obj.GetComponent<ConfigureUIManager>();
		uiCtrl.stMap = _stMap;
		uiCtrl.onClose = _onClose;
		uiCtrl.Init();
		return obj;
	}

	protected override void Init()
	{
		UpdateUI();
		LuckyCircle.ShowLuckyCircle(this["luckycircle"].target.gameObject);
		base.Init();
	}

	private void UpdateUI()
	{
		this["levelinfoLabel"].Set("关卡" + stMap.id);
		// stMap.collection is a comma-separated list of 1-based ids into
		// UIManager.StCollectionList. For "3,5", slots 1 and 2 show the entries at indexes 2 and
		// 4.
		string[] collection = stMap.collection.Split(',');
		for (int i = 0; i < collection.Length; i++)
		{
			// The icon name is "loot" plus the first comma-separated value of the entry's
			// randomid. Slots past the list length are left as the prefab set them.
			this["collectionicon" + (i + 1)].Set("loot" + UIManager.StCollectionList[int.Parse(collection[i]) - 1].randomid.Split(',')[0]);
			this["collectionname" + (i + 1)].Set(UIManager.StCollectionList[int.Parse(collection[i]) - 1].name);
		}
		dyRole = LocalDataService.GetDyRoleByStId(UIManager.playerInfo.characterid);
		this["target"].Set(stMap.target);
		this["target1"].Set("血量高于" + stMap.star1 + "%");
		this["target2"].Set("时间少于" + stMap.star2 + "秒");
		this["target3"].Set("连击数高于" + stMap.star3);
		this["coin"].Set(stMap.coin);
		this["fightpoint"].Set(dyRole.fightpoint + "/"  + stMap.fightpoint);
		// The label is green when the role's fight point reaches the requirement, for example
		// 1200/1000, and red otherwise. This only changes the display and does not stop StartGame.
		this["fightpointcolor"].Set(dyRole.fightpoint >= stMap.fightpoint ? Color.green : Color.red);
	}

	public void StartGame()
	{
		GameAudioManager.PlayBGM("ui_start");
		StartCoroutine(StartGameAndUpdatePlayerInfo());
	}

	public System.Collections.IEnumerator StartGameAndUpdatePlayerInfo()
	{
		// The stage needs at least 6 stamina. With 5 or fewer, only a message is shown and nothing
		// is changed or saved.
		if (UIManager.playerInfo.sp < 6)
		{
			MessageBoxCtrl.ShowUp("体力不足!");
			yield break;
		}
		UIManager.gameData.GameMode = PLAY_MODE_ENUM.Play_Mode_Story;
		UIManager.gameData.CurrentLevel = stMap.id;
		UIManager.gameData.BossId = stMap.bossID;
		UIManager.gameData.gameType = stMap.gameType;
		UIManager.playerInfo.sp -= 6;
		// Each time stamina is spent, the restore timestamp is reset to the current local time.
		UIManager.playerInfo.lastRestoreSpTime = System.DateTime.Now.ToString();
		LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		this["sp"].target.gameObject.SetActive(true);
		this["mask"].target.gameObject.SetActive(true);
		UIManager.currentCommonPanel.UpdateUI();
		yield return new WaitForSeconds(1.1f);
		Loading.NextScene = "Shooting2D";
		Loading.EnterLoadingScene();
		// Each panel's onClose is set to null before its Close, so any callback Close would invoke
		// is dropped during the scene change. This panel does the same at the end.
		if (MainMenuUIManager.instance)
		{
			MainMenuUIManager.instance.onClose = null;
			MainMenuUIManager.instance.Close();
		}
		if (MapUIManager.instance)
		{
			MapUIManager.instance.onClose = null;
			MapUIManager.instance.Close();
		}
        if (EquipmentUIManager.instance)
        {
            EquipmentUIManager.instance.onClose = null;
            EquipmentUIManager.instance.Close();
        }
		UIManager.currentCommonPanel.Close();
		onClose = null;
		Close();
	}
}
