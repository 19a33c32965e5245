using UnityEngine;

/// <summary>
/// The first level's guide for a new player (PlayerInfo.gameguidestep below 6): it shows what to
/// do next and moves the step on as the hero first moves (2: jump shows), jumps (3: attack shows)
/// and attacks (6: skill and slash show, the guide ends). Enemies hold back while it guides.
/// </summary>
public class GameGuideManager : GameCtrlBase
{
    public static GameGuideManager instance;

    public static bool isGuiding;

    private static readonly string[] tips = { "左右拖动摇杆移动", "点击跳跃", "按住攻击键攻击" };

    public static void OpenGuide(GameObject parent)
    {
        if (UIManager.playerInfo.gameguidestep >= 6)
        {
            isGuiding = false;
            return;
        }
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("UIPrefabs/MainGame/GameGuide"));
        obj.name = "GameGuide";
        instance = obj.GetComponent<GameGuideManager>();
        instance.Init();
    }

    protected override void Init()
    {
        isGuiding = true;
        ShowStep();
        base.Init();
    }

    /// <summary>
    /// The hero did something: "move", "jump" or "attack"; the step advances when it is the one the
    /// guide asks for.
    /// </summary>
    public static void OnPlayerAction(string action)
    {
        if (!isGuiding || instance == null)
        {
            return;
        }
        int step = UIManager.playerInfo.gameguidestep;
        if (step < 2 && action == "move")
        {
            instance.SetStep(2);
        }
        else if (step == 2 && action == "jump")
        {
            instance.SetStep(3);
        }
        else if (step >= 3 && action == "attack")
        {
            instance.SetStep(6);
            instance.Close();
        }
    }

    private void SetStep(int step)
    {
        UIManager.playerInfo.gameguidestep = step;
        LocalDataService.UpdatePlayerInfo(UIManager.playerInfo);
        MainGameUIManager.Instance.UpdateButtonByGuide();
        ShowStep();
    }

    private void ShowStep()
    {
        int step = UIManager.playerInfo.gameguidestep;
        this["tip"].Set(tips[step < 2 ? 0 : step == 2 ? 1 : 2]);
    }

    public override void Close()
    {
        isGuiding = false;
        instance = null;
        base.Close();
    }
}
