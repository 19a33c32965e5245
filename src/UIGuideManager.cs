using System;
using UnityEngine;

/// <summary>
/// The UI guide: a full-screen panel showing one guide step. Tapping it away saves the step as
/// PlayerInfo.uiguidestep, runs onGuided, then closes (running onClose).
/// </summary>
public class UIGuideManager : GameCtrlBase
{
    private int step;

    private Action onGuided;

    public static GameObject OpenGuidePanel(GameObject parent, int step, Action onGuided, Action onClose)
    {
        GameObject panel = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/Guide/GuidePanel"));
        panel.name = "GuidePanel";
        UIGuideManager guide = panel.GetComponent<UIGuideManager>();
        guide.step = step;
        guide.onGuided = onGuided;
        guide.onClose = onClose;
        guide.Init();
        return panel;
    }

    protected override void Init()
    {
        this["step"].Set(step);
        base.Init();
    }

    public void CloseGuidePanel()
    {
        GameAudioManager.PlayBGM("ui_click");
        UIManager.playerInfo.uiguidestep = step;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        if (onGuided != null)
        {
            onGuided();
        }
        Close();
    }
}
