using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The title screen: its heroes run in, turn and show themselves; once every one has finished
/// (readyCount is down to 0), a tap opens the main menu.
/// </summary>
public class Logo : GameCtrlBase
{
    public static int readyCount;

    public List<LogoPlayer> players = new List<LogoPlayer>();

    public static GameObject ShowLogo()
    {
        GameObject obj = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/Logo/Logo"));
        obj.name = "Logo";
        obj.GetComponent<Logo>().Init();
        return obj;
    }

    protected override void Init()
    {
        readyCount = players.Count;
        foreach (LogoPlayer player in players)
        {
            player.Move();
        }
        StartCoroutine(ShowPlayers());
        base.Init();
    }

    private IEnumerator ShowPlayers()
    {
        yield return new WaitForSeconds(1f);
        foreach (LogoPlayer player in players)
        {
            player.TurnAround(Vector3.up * 180f, true);
        }
    }

    public void StartGame()
    {
        if (readyCount > 0)
        {
            return;
        }
        GameAudioManager.PlayBGM("ui_start");
        Close();
        UIManager.OpenMainMenu();
    }
}
