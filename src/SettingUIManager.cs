/*
 * Opens the settings panel, slides its root in and toggles three saved options. Init starts a
 * coroutine that sets the slide target at the end of the frame. Init also calls SwitchSettings
 * with an empty name, so the labels are drawn from the stored player info without toggling
 * anything. Every call saves the player info, and closing plays the slide in reverse and closes
 * when it finishes.
 */
using UnityEngine;

public class SettingUIManager : GameCtrlBase
{
	public TweenPosition tp;
	public Transform pivot;

	public static GameObject ShowSettingPanel(GameObject parent, System.Action _onClose)
	{
		GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainMenu/SettingPanel"));
		obj.name = "SettingPanel";
		SettingUIManager uiCtrl = obj.GetComponent<SettingUIManager>();
		uiCtrl.onClose = _onClose;
		uiCtrl.Init();
		return obj;
	}

	protected override void Init()
	{
		StartCoroutine(InitUI());
		SwitchSettings(string.Empty);
		base.Init();
	}

	private System.Collections.IEnumerator InitUI()
	{
		yield return new WaitForEndOfFrame();
		// The target is pivot's local x on the x axis only, read after the frame ends.
		tp.to = Vector3.right * pivot.localPosition.x;
		tp.PlayForward();
	}

	public void SwitchSettings(string name)
	{
		GameAudioManager.PlayBGM("ui_click");
		// Unknown names, including the empty string from Init, toggle nothing. They still play the
		// click, save and refresh the labels.
		switch (name)
		{
			case "Music":
				UIManager.playerInfo.music = !UIManager.playerInfo.music;
				GameAudioManager.UpdateBGMVolume(UIManager.playerInfo.music);
				break;
			case "Sound":
				UIManager.playerInfo.sound = !UIManager.playerInfo.sound;
				GameAudioManager.SoundLock = !UIManager.playerInfo.sound;
				break;
			case "Shadow":
				UIManager.playerInfo.shadow = !UIManager.playerInfo.shadow;
				// On means hard shadows only, and off disables shadows through QualitySettings.
				QualitySettings.shadows = UIManager.playerInfo.shadow ? ShadowQuality.HardOnly : ShadowQuality.Disable;
				break;
		}
		LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
		this["music"].Set(UIManager.playerInfo.music ? "音乐 开" : "音乐 关");
		this["sound"].Set(UIManager.playerInfo.sound ? "音效 开" : "音效 关");
        this["shadow"].Set(UIManager.playerInfo.shadow ? "阴影 开" : "阴影 关");
    }

	public void CloseSettingPanel()
	{
		this["root"].target.GetComponent<TweenPosition>().PlayReverse();
		// Close runs in the tween's finished callback, so it happens after the reverse slide ends.
		this["root"].target.GetComponent<TweenPosition>().AddOnFinished(delegate
		{
			Close();
		});
	}

	public void ExitGame()
	{
		GameAudioManager.PlayBGM("ui_click");
		// Calls Quit on the current Unity Android activity through JNI, so this path needs an
		// Android player.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("Quit");
			}
		}
	}
}
