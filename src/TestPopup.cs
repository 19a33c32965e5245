/*
 * A popup that shows one of three fixed title, icon and name sets, chosen by index 1, index 2, or
 * any other value. Confirm sets the time scale back to 1 before closing.
 */
using UnityEngine;

public class TestPopup : GameCtrlBase
{
    private int index;

    public static void ShowTestPopup(int index)
    {
        GameObject instance = NGUITools.AddChild(UIManager.popupRoot, Resources.Load<GameObject>("UIPrefabs/MainGame/TestPopup"));
        instance.name = "TestPopup";
        TestPopup pp = instance.GetComponent<TestPopup>();
        pp.index = index;
        pp.Init();
    }
    protected override void Init()
    {
        InitUI();
        base.Init();
    }
    private void InitUI()
    {
        this["title"].Set(index == 1 ? "popuptitle15" : (index == 2 ? "popuptitle13" : "popuptitle14"));
        this["icon"].Set(index == 1 ? "card24" : (index == 2 ? "card27" : "card28"));
        this["name"].Set(index == 1 ? "pig4" : (index == 2 ? "pig7" : "pig8"));
    }
    public void Confirm()
    {
        Time.timeScale = 1;
        Close();
    }
}
