/*
 * Drives the loading screen. It starts loading Loading.NextScene asynchronously with activation
 * held back, then shows a random tip and one of two loading graphics. Each physics step advances a
 * progress value from 0 to 1268, which fills the bar, the percent label and the running
 * character's position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class LoadingUIManager : GameCtrlBase {

	AsyncOperation async;
	int progress = 0;
	List<string> tips = new List<string>
	{
		"每个角色都有自己的专属绝招,快用他们去打败怪物吧!",
		"收集关卡中的藏品卡,可以在关卡结束后获得藏品。",
		"集齐一套藏品后，别忘记领取奖励哦!",
		"寻找遗失的地图碎片,用他们拯救卡奇大陆，还能解锁新角色!",
		"获得新的藏品时会开启新的藏品条目,集齐一套藏品后,还有金币、钻石、各种卡片等你来拿。",
		"幸运轮盘可以自动升级哦,转的越多,奖品越好。",
		"小猪勇士原来生活在卡奇大陆,土肥圆大魔王破坏了他的家园。为了拯救家园而踏上冒险之路。",
		"爆爆博士的火爆脾气谁也忍受不了,但面对大魔王带来的怪物,这反而成了优点。",
		"作为一个外来者,魔法芭拉在全力对抗大魔王。这个会魔法的小女孩,正在寻找被魔王掳走的父亲。",
		"雪山里飓风堡的公主,冰雪聪明。面对混乱的局面,她使用自己的冰雪魔法,维护着冰山的稳定。",
		"喜欢玩火的家伙不会有好结果?那可不一定。倒是与他为敌,未必有好结果。",
		"自幼痴迷拳术,如今拳挡一面。打击邪恶,维护和平,人送称号:拳拳超人。",
		"首次登录游戏,获赠4件装备,可在装备栏中查看。",
		"衣服增加角色血量,使角色的生存能力更强,可以用衣服卡升级。",
		"腰带增加角色闪避力,在战斗中躲避怪物的攻击,可以用腰带卡来升级。",
		"头饰可以加强角色防御,在战斗中收到的伤害会减少,用头饰卡来升级。",
		"手套可以加强角色暴击能力,使角色在战斗中打出双倍伤害的概率变大,用手套卡来升级。",
		"所有角色的装备都可以共用,切换角色装备不变。",
		"打败特殊怪物后得到即时宝物,使用后会获得角色关卡内属性加成,或角色属性永久成长。",
		"即时宝物必须立刻使用,否则无法保存哦。",
		"大转盘等级在3、7、11、14、19时，有机会抽到角色哦。",
		"升级卡牌不够用了？可以去挑战模式试试哦。",
		"大部分角色都有自己的光环属性，解锁英雄，使自己的队伍变强。"
	};



	public static void ShowLoading()
	{
		GameObject obj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>("UIPrefabs/Logo/Loading"));
		LoadingUIManager ctrl = obj.GetComponent<LoadingUIManager>();
		ctrl.Init();
	}
		
	protected override void Init()
	{
		LoadingScene();

		this["tips"].Set(tips[UnityEngine.Random.Range(0,tips.Count)]);

        // Random.Range with int arguments excludes the upper bound, so this picks either loading1
        // or loading2.
        this["loading" + UnityEngine.Random.Range(1,3)].target.gameObject.SetActive(true);

        // Character id 1 maps to players[0].
        players [UIManager.playerInfo.characterid - 1].Move();

        base.Init();
	}

    public List<LogoPlayer> players = new List<LogoPlayer> ();
	void FixedUpdate()
	{
		if (async != null)
			if (async.progress < 0.9f || progress < 1000)
			{
				progress += 10;
			}else{
				progress += 5;
				//load level
				if(progress >= 1268){
					this["loading"].Set(1268);
					Close();
					async.allowSceneActivation = true;
				}
			}
		if(progress > 1268){
			progress = 1268;
		}
		this["loading"].Set(progress);
		this["loadinglabel"].Set(Mathf.Round(progress / 1268f * 100) + "%");

		// Maps progress onto an x position from -1600 to 1600. For example, 634 gives x 0 and the
		// label 50%.
		players[UIManager.playerInfo.characterid - 1].transform.localPosition = new Vector3(-1600f + progress / 1268f * 3200f, -569f, -626f);
	}

	void LoadingScene()
	{
        GL.Clear(false, true, Color.black);
        async = SceneManager.LoadSceneAsync(Loading.NextScene);
        async.allowSceneActivation = false;
	}

}
