/*
 * Builds the chapter map and owns the player figure that moves on it. Init picks the current
 * level, creates four chapters side by side, shows only the current one and places the role on its
 * path node. Update raycasts clicks to level colliders and passes them to Map3DCtrl.SelectMap,
 * which calls back into PlayerMoving or PlayerFlying. Both of those end in CameraAnimation, which
 * starts the level. The flags playerIsMoving, playerIsFlying, chapterIsChanging and
 * cameraIsLooking block clicks while these run.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 3D总地图控制器
/// </summary>
public class Map3DManager : GameCtrlBase
{
    /// <summary>
    /// Set in Init; Map3DCtrl reaches the manager through it.
    /// </summary>
    public static Map3DManager instance;
    public static GameObject ShowMap3D()
    {
        GameObject map3DPrefab = Resources.Load<GameObject>("UIPrefabs/Map/Map3D");
        GameObject map3DGo = NGUITools.AddChild(GameObject.Find("3DMap"), map3DPrefab);
        map3DGo.name = "Map";

        Map3DManager ctrl = map3DGo.GetComponent<Map3DManager>();
        ctrl.Init();
        return map3DGo;
    }
    /// <summary>
    /// 章节List
    /// </summary>
    public List<Chapter3DCtrl> chapters = new List<Chapter3DCtrl>();
    /// <summary>
    /// 地图List
    /// </summary>
    public List<Map3DCtrl> maps = new List<Map3DCtrl>();

    public StMap curStMap;
    public DyMap curDyMap;

    public StMap theLastStMap;
    public DyMap theLastDyMap;

    public int curChapterIndex;
    public int lastChapterIndex;

    public int curMapIndex;
    public int lastMapIndex;

    private UIPlayerCtrl curRole;

    public bool needPlayerMove = false;
    private bool needLookAtCamera = false;
    public bool playerIsMoving = false;
    public bool playerIsFlying = false;
    public bool cameraIsLooking = false;

    public bool chapterIsChanging = false;

    public Vector3 cameraTempPos;
    public Vector3 cameraTempRot;

    public LayerMask clickableLayer;

    /// <summary>
    /// For each chapter, lists the 1-based node in that chapter's iTweenPath for each of its eight
    /// levels; e.g. chapter 0, slot 2 sits on node 5, which is path index 4.
    /// </summary>
    private int[][] chapterPathByItweenPath = new int[][] {
        new int[]{1,2,5,8,11,12,14,15 },
        new int[]{1,3,5,7,9,11,13,16 },
        new int[]{1,2,4,7,10,13,17,18 },
        new int[]{1,2,3,4,5,6,8,10 },
    };

    int roleIndex;

    protected override void Init()
    {
        instance = this;

        // A lastMapId of 0 means no level was chosen before, so the last unlocked level is used.
        if (MainMenuUIManager.lastMapId == 0)
        {
            curDyMap = LocalDataService.GetLastDyMap();
        }
        else
        {
            curDyMap = LocalDataService.GetDyMapById(MainMenuUIManager.lastMapId);
        }

        theLastDyMap = LocalDataService.GetLastDyMap();
        theLastStMap = LocalDataService.GetStMapById(theLastDyMap.id);

        curStMap = LocalDataService.GetStMapById(curDyMap.id);

        // Level ids are grouped eight per chapter; e.g. id 13 gives chapter 1, slot 4.
        curChapterIndex = (curDyMap.id - 1) / 8;
        curMapIndex = (curDyMap.id - 1) % 8;

        for (int i = 0; i < 4; i++)
        {
            chapters.Add(Chapter3DCtrl.ShowChapter3D(this["mapgrid"].target.gameObject, i + 1));
        }
        this["mapgrid"].target.GetComponent<UIGrid>().Reposition();

        //去掉UIGrid
        Destroy(this["mapgrid"].target.GetComponent<UIGrid>());

        // Chapters are 4 units apart, so chapter n is shown by moving the world to x = -4n.
        this["world"].target.transform.localPosition = Vector3.right * -4f * (float)curChapterIndex;
        for (int i = 0; i < 4; i++)
        {
            chapters[i].gameObject.SetActive(i == curChapterIndex);
        }

        roleIndex = UIManager.playerInfo.characterid;


        curRole = UIPlayerCtrl.ShowUIPlayer(GameObject.Find("3DMap"), "Pig" + UIManager.playerInfo.characterid, "Default");
        UpdatePlayerPos();

        cameraTempPos = UIManager.instance.Map3D.transform.position;
        cameraTempRot = UIManager.instance.Map3D.transform.eulerAngles;

        base.Init();
    }

    public void ChangePlayer()
    {
        // The role is rebuilt only when the selected character differs from the one last built.
        if (roleIndex != UIManager.playerInfo.characterid && curRole != null)
        {
            Destroy(curRole.gameObject);
            roleIndex = UIManager.playerInfo.characterid;
            curRole = UIPlayerCtrl.ShowUIPlayer(GameObject.Find("3DMap"), "Pig" + UIManager.playerInfo.characterid, "Default");
            UpdatePlayerPos();
        }
    }

    void Update()
    {
        // Clicks over NGUI widgets are ignored.
        if (UICamera.Raycast(Input.mousePosition))
        {
            return;
        }
        if (Input.GetMouseButtonDown(0) && !playerIsMoving && !playerIsFlying && !chapterIsChanging && !cameraIsLooking && Camera.main != null)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            int layer = LayerMask.NameToLayer("3DUI");
            LayerMask mask = (LayerMask)(1 << layer);
            if (Physics.Raycast(ray, out hit, 100, mask.value))
            {
                int num = 0;
                // The collider name is the level number set by Map3DCtrl. Number n maps to
                // maps[n-1], and clicking the current level takes the configuration path instead
                // of moving.
                if (int.TryParse(hit.collider.name, out num) && num <= 40)
                {
                    if (num != curDyMap.id)
                    {
                        maps[num - 1].SelectMap(false);
                    }
                    else
                    {
                        maps[num - 1].SelectMap(true);
                    }
                }
            }
        }
    }
    void FixedUpdate()
    {
        if (chapterIsChanging)
        {
            // Slides the world 0.15 units per fixed step toward -4 * curChapterIndex. On arrival
            // it snaps to that position, hides the previous chapter, shows the chapter reward and
            // clears the flag.
            if (curChapterIndex > lastChapterIndex)
            {
                this["world"].target.transform.localPosition = new Vector3(this["world"].target.transform.localPosition.x - 0.15f, 0f, 0f);
                if (this["world"].target.transform.localPosition.x <= -4 * curChapterIndex)
                {
                    this["world"].target.transform.localPosition = Vector3.right * -4f * (float)curChapterIndex;
                    chapters[lastChapterIndex].gameObject.SetActive(false);
                    MapUIManager.instance.ShowChapterReward();
                    chapterIsChanging = false;
                }
            }
            else
            {
                this["world"].target.transform.localPosition = new Vector3(this["world"].target.transform.localPosition.x + 0.15f, 0f, 0f);
                if (this["world"].target.transform.localPosition.x >= -4 * curChapterIndex)
                {
                    this["world"].target.transform.localPosition = Vector3.right * -4f * (float)curChapterIndex;
                    chapters[lastChapterIndex].gameObject.SetActive(false);
                    MapUIManager.instance.ShowChapterReward();
                    chapterIsChanging = false;
                }
            }
        }

        if (needLookAtCamera)
        {
            // Eases the role's yaw toward 180 degrees and snaps to exactly 180 once the yaw falls
            // within 178..181.
            curRole.transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(curRole.transform.localEulerAngles.y, 180f, 4 * Time.deltaTime), 0f);
            if (curRole.transform.localEulerAngles.y >= 178f)
            {
                if (curRole.transform.localEulerAngles.y <= 181f)
                {
                    needLookAtCamera = false;
                    curRole.transform.localEulerAngles = Vector3.up * 180f;
                }
            }
        }
    }

    public void UpdatePlayerPos()
    {
        curRole.transform.parent = chapters[curChapterIndex].transform;
        // Puts the role on its level's path node; the table value is 1-based, hence the -1.
        curRole.transform.position = iTweenPath.GetPath("Chapter" + (curChapterIndex + 1))[chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1];
        curRole.transform.localEulerAngles = Vector3.up * 180f;
        curRole.transform.localScale = Vector3.one;
    }

    public void PlayerMoving()
    {
        UIManager.currentCommonPanel.UIDismissAnimation();
        MapUIManager.instance.UIDismissAnimation();

        Hashtable args = new Hashtable();
        args.Add("easeType", iTween.EaseType.linear);
        // The duration scales with slot distance: 3 s for seven slots, about 0.43 s for one.
        float distance = Mathf.Abs(curMapIndex - lastMapIndex);
        float time = distance / 7f * 3f;
        args.Add("time", time);
        args.Add("orienttopath", true);
        args.Add("loopType", "none");
        // iTween calls these methods by name on this object, which sets playerIsMoving at the
        // start and clears it at the end.
        args.Add("onstart", "OnAnimationStart");
        args.Add("onstarttarget", this.gameObject);
        args.Add("oncomplete", "OnAnimationFinished");
        args.Add("oncompletetarget", this.gameObject);

        List<Vector3> path = new List<Vector3>(iTweenPath.GetPath("Chapter" + (curChapterIndex + 1)));
        List<Vector3> temPath = new List<Vector3>();

        // Keeps the path nodes between the two levels' nodes, inclusive, and reverses them when
        // walking back so the role starts at its old level.
        if (lastMapIndex < curMapIndex)
        {
            for (int i = 0; i < path.Count; i++)
            {
                if (i >= chapterPathByItweenPath[curChapterIndex][lastMapIndex] - 1 && i <= chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1)
                {
                    temPath.Add(path[i]);
                }
            }

        }
        else
        {
            for (int i = 0; i < path.Count; i++)
            {
                if (i >= chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1 && i <= chapterPathByItweenPath[curChapterIndex][lastMapIndex] - 1)
                {
                    temPath.Add(path[i]);
                }
            }
            temPath.Reverse();
        }

        args.Add("path", temPath.ToArray());
        iTween.MoveTo(curRole.gameObject, args);
    }

    public void OnAnimationStart()
    {
        curRole.Run();
        needLookAtCamera = false;
        playerIsMoving = true;
    }

    public void OnAnimationFinished()
    {
        curRole.animator.SetBool("Run", false);
        needLookAtCamera = true;
        playerIsMoving = false;
        // maps is indexed by level id minus one.
        maps[curStMap.id - 1].OnSelect();
        StartCoroutine(CameraAnimation());
    }

    /// <summary>
    /// Used after a chapter change. A looping 0.1 s rotation tween spins the role while a 2 s
    /// position tween drops it from 2 units above its node. On finish both tweens are destroyed and
    /// the role is snapped onto the node.
    /// </summary>
    public void PlayerFlying()
    {
        UIManager.currentCommonPanel.UIDismissAnimation();
        MapUIManager.instance.UIDismissAnimation();
        playerIsFlying = true;
        curRole.Idle();
        curRole.transform.parent = chapters[curChapterIndex].transform;
        curRole.transform.position = iTweenPath.GetPath("Chapter" + (curChapterIndex + 1))[chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1] + Vector3.up * 2;


        TweenRotation tr = UITweener.Begin<TweenRotation>(curRole.gameObject, 0.1f);
        tr.from = Vector3.zero;
        tr.to = Vector3.up * 360f;
        tr.style = UITweener.Style.Loop;

        TweenPosition tp = UITweener.Begin<TweenPosition>(curRole.gameObject, 2f);
        tp.from = curRole.transform.position * 5f;
        tp.to = iTweenPath.GetPath("Chapter" + (curChapterIndex + 1))[chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1] * 5f;
        tp.SetOnFinished(() =>
        {
            playerIsFlying = false;

            Destroy(tr);
            curRole.transform.position = iTweenPath.GetPath("Chapter" + (curChapterIndex + 1))[chapterPathByItweenPath[curChapterIndex][curMapIndex] - 1];
            curRole.transform.localEulerAngles = Vector3.up * 180f;
            curRole.transform.localScale = Vector3.one;

            maps[curStMap.id - 1].OnSelect();
            StartCoroutine(CameraAnimation());

            Destroy(tp);
        });
    }

    /// <summary>
    /// Gets the rotation that would face the role by calling LookAt and then restoring the old
    /// angles. For 1.25 s the camera eases toward the role and that rotation, and then the level is
    /// started with curStMap.
    /// </summary>
    public IEnumerator CameraAnimation()
    {
        cameraIsLooking = true;
        Vector3 originalRot = Camera.main.transform.localEulerAngles;
        Camera.main.transform.LookAt(curRole.transform);
        Vector3 tempRot = Camera.main.transform.localEulerAngles;
        Camera.main.transform.localEulerAngles = originalRot;


        float startTime = Time.time;

        // A yaw of 180 or more is shifted by -360 so it eases from 0 the short way; e.g. 350
        // becomes -10.
        float tempY = tempRot.y >= 180f ? tempRot.y - 360f : tempRot.y;
        float y = 0f;

        while (Time.time - startTime <= 1.25f)
        {
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, curRole.transform.position - Vector3.up * 0.0025f, Time.deltaTime);
            Vector3 temp = Vector3.Lerp(Camera.main.transform.eulerAngles, tempRot, Time.deltaTime);
            y = Mathf.Lerp(y, tempY, Time.deltaTime);
            Camera.main.transform.eulerAngles = new Vector3(temp.x, y, temp.z);

            yield return new WaitForEndOfFrame();
        }
        MapUIManager.instance.StartGame(curStMap);
        cameraIsLooking = false;

    }
}
