/*
 * Shows one message box at a time. Each ShowUp closes any open box, adds the prefab under "Popup
 * Root" at z -1000, sets the text and plays the error sound. The overloads then attach OK or close
 * callbacks, or an OK label, to the new instance. Each button runs its callback, if one is
 * attached, and then closes the box.
 */
using UnityEngine;
using System;

public class MessageBoxCtrl : GameCtrlBase
{
    public static MessageBoxCtrl instance = null;

    private System.Action OnOkBtn;
    private System.Action OnCloseBtn;

    public static void ShowUp(string msg)
    {
        if (instance)
        {
            instance.Close();
        }

        GameObject popup = GameObject.Find("Popup Root");
        GameObject obj = NGUITools.AddChild(popup, Resources.Load<GameObject>("UIPrefabs/MainMenu/MessageBox"));
        instance = obj.GetComponent<MessageBoxCtrl>();
        instance.transform.localPosition = new Vector3(0, 0, -1000f);
        instance["messagelb"].Set(msg);
        GameAudioManager.PlayBGM("ui_error");
    }

    public static void ShowUp(string msg, System.Action OnOk)
    {
        ShowUp(msg);
        // Assigned after the base ShowUp because that call replaces instance.
        instance.OnOkBtn = OnOk;
    }

    public static void ShowUp(string msg, System.Action OnOk, System.Action OnClose)
    {
        ShowUp(msg);

        instance.OnOkBtn = OnOk;
        instance.OnCloseBtn = OnClose;
    }

    public static void ShowUp(string msg, string OkBtn, System.Action OnOk)
    {
        ShowUp(msg);
        instance["OkBtnLabel"].Set(OkBtn);
        instance.OnOkBtn = OnOk;
    }

    void Start()
    {

    }
        

    public void OkButton()
    {
        // The click sound plays only when a callback is attached.
        if (OnOkBtn != null)
        {
            GameAudioManager.PlayBGM("ui_click");
            OnOkBtn.Invoke();
        }
        Close();
    }

    public void CloseButton()
    {
        if (OnCloseBtn != null)
        {
            GameAudioManager.PlayBGM("ui_click");
            OnCloseBtn.Invoke();
        }
        Close();
    }

    protected override void Init()
    {
        base.Init();
    }

    public override void Close()
    {
        base.Close();
    }
}
