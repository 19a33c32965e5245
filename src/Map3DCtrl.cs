/*
 * Drives one level node on the 3D map. It loads the level's static and dynamic data, builds its
 * number from per-digit prefabs, hides stars not yet earned and marks locked levels with an extra
 * material. Its collider is named after the level number so Map3DManager can resolve clicks.
 * SelectMap then either moves the player to this level or, for the current level, plays the camera
 * move and hides the UI.
 */
using UnityEngine;

/// <summary>
/// 关卡地图控制器
/// </summary>
public class Map3DCtrl : GameCtrlBase {

    public static Map3DCtrl ShowMap3D(GameObject _parent, int _index)
    {
        GameObject map3DPrefab = Resources.Load<GameObject>("UIPrefabs/Map/Map3DCtrl");
        GameObject map3DGo = NGUITools.AddChild(_parent, map3DPrefab);
        map3DGo.name = "Map3D";

        Map3DCtrl ctrl = map3DGo.GetComponent<Map3DCtrl>();
        // mapIndex has to be set before Init, which loads the data and builds the label from it.
        ctrl.mapIndex = _index;
        ctrl.Init();

        return ctrl;
    }

    public StMap stMap;
    public DyMap dyMap;

    int mapIndex;

    TweenScale fontRootScale;
    TweenRotation fontGridRotation;
    TweenPosition fontGridPosition;
    TweenScale baseScale;

    protected override void Init()
    {
        stMap = LocalDataService.GetStMapById(mapIndex);
        dyMap = LocalDataService.GetDyMapById(mapIndex);

        fontRootScale = this["fontroot"].target.GetComponent<TweenScale>();
        fontGridRotation = this["fontgrid"].target.GetComponent<TweenRotation>();
        fontGridPosition = this["fontgrid"].target.GetComponent<TweenPosition>();
        baseScale = this["base"].target.GetComponent<TweenScale>();
        // Levels up to the last unlocked id get their scale tweens enabled.
        if (mapIndex <= Map3DManager.instance.theLastDyMap.id)
        {
            fontRootScale.enabled = true;
            baseScale.enabled = true;
        }

        this["collider"].target.gameObject.name = mapIndex.ToString();

        // Adds one prefab per digit character, e.g. 12 adds "1" then "2"; locked levels get "label
        // 2" as a second material.
        char[] strN = mapIndex.ToString().ToCharArray();
        for (int i = 0; i < strN.Length; i++)
        {
            GameObject N = NGUITools.AddChild(this["fontgrid"].target.gameObject, Resources.Load<GameObject>("UIPrefabs/Map/" + strN[i].ToString()));
            if (mapIndex > Map3DManager.instance.theLastDyMap.id)
            {
                N.GetComponent<MeshRenderer>().materials = new Material[2] { N.GetComponent<MeshRenderer>().materials[0], Resources.Load<Material>("UIPrefabs/Map/label 2") };
            }
        }

        this["fontgrid"].target.GetComponent<UIGrid>().Reposition();

        // Star i is hidden when i is at or above the earned count; all three are hidden when there
        // is no dynamic record.
        for (int i = 0; i < 3; i++)
        {
            if (dyMap == null || i >= dyMap.star)
            {
                this["stargrid"].target.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        // Every eighth id, the last level of each chapter, uses the other pair of base materials.
        if (stMap.id % 8 == 0)
        {
            this["base"].target.GetComponent<MeshRenderer>().materials = new Material[2] { Resources.Load<Material>("UIPrefabs/Map/chengbaoboss"), Resources.Load<Material>("UIPrefabs/Map/chengbaoboss1") };
        }
        base.Init();
    }

    public void SelectMap(bool goToConfigureUI)
    {
        GameAudioManager.PlayBGM("ui_click");
        // Locked levels skip OnSelect(bool), but the digit animation in OnSelect() plays in either
        // case.
        if (mapIndex <= Map3DManager.instance.theLastDyMap.id)
        {
            OnSelect(goToConfigureUI);
        }
        OnSelect();
    }

    private void OnSelect(bool goToConfigureUI)
    {
        if (!goToConfigureUI)
        {
            //记录当前地图
            DyMap lastMap = Map3DManager.instance.curDyMap;

            Map3DManager.instance.curStMap = stMap;
            Map3DManager.instance.curDyMap = dyMap;

            Map3DManager.instance.lastMapIndex = Map3DManager.instance.curMapIndex;
            // Ids run eight per chapter, so the chapter is (id-1)/8 and the slot is (id-1)%8.
            // Going from id 8 to id 9 changes the chapter from 0 to 1, so the player is placed
            // directly and flies in instead of walking.
            Map3DManager.instance.curMapIndex = (dyMap.id - 1) % 8;
            //章节切换
            if ((lastMap.id - 1) / 8 != (Map3DManager.instance.curDyMap.id - 1) / 8)
            {
                Map3DManager.instance.UpdatePlayerPos();
                Map3DManager.instance.needPlayerMove = false;
            }
            //章节不切换
            else
            {
                Map3DManager.instance.needPlayerMove = true;
            }


            if (Map3DManager.instance.needPlayerMove == true)
            {
                Map3DManager.instance.PlayerMoving();
            }
            else
            {
                Map3DManager.instance.PlayerFlying();
            }
        }
        else
        {
            StartCoroutine(Map3DManager.instance.CameraAnimation());
            UIManager.currentCommonPanel.UIDismissAnimation();
            MapUIManager.instance.UIDismissAnimation();
            
        }
    }
    public void OnSelect()
    {
        fontGridRotation.ResetToBeginning();
        fontGridRotation.PlayForward();
        fontGridPosition.ResetToBeginning();
        fontGridPosition.PlayForward();
    }

    /// <summary>
    /// 刷新选关界面
    /// </summary>
    public void UpdateUI()
    {
        // Switches this level to the unlocked look and points theLastDyMap at the final level of
        // its chapter; e.g. mapIndex 10 uses the last entry of chapter 1.
        fontRootScale.enabled = true;
        baseScale.enabled = true;

        for (int i = 0; i < this["fontgrid"].target.transform.childCount; i++)
        {
            this["fontgrid"].target.transform.GetChild(i).GetComponent<MeshRenderer>().materials = new Material[2] { this["fontgrid"].target.transform.GetChild(i).GetComponent<MeshRenderer>().materials[0], Resources.Load<Material>("UIPrefabs/Map/label 1") };
        }

        Map3DManager.instance.theLastDyMap = Map3DManager.instance.chapters[(mapIndex - 1) / 8].mapList[Map3DManager.instance.chapters[(mapIndex - 1) / 8].mapList.Count - 1].dyMap;
    }
}
