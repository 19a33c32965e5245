/*
 * Plays the opening story as numbered steps. Each call to OpenningStoryAnimation hides the next
 * button, advances step, shows that step's pictures, starts its tweens, swaps the story text and
 * sets waitTime. Update counts waitTime down and then shows and fades in the next button. Step 11
 * adds the last picture without any text, and any later call closes the story.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// UISTORY cat:story
/// </summary>
public class Story : GameCtrlBase
{

    protected override void Init()
    {
        // Tweens are collected before the first step because every step from 2 onward indexes this
        // array.
        tweener = this["tweener"].target.transform.GetComponents<UITweener>();
        this["btn_skip"].target.gameObject.SetActive(needShowSkip);
        OpenningStoryAnimation();

        base.Init();
    }

    /// <summary>
    /// There is one line per step, read as storyText[step - 1] for steps 1 to 10.
    /// </summary>
    string[] storyText = new string[] {
        "在浩瀚的星际之中，有一颗特别的粉色星球。\n" +
        "不同于其他星球的荒芜与寂静，粉色星球上生活着一群快乐的小伙伴。",

        "他们住在星球上不同的区域，有时会聚在一起，学习，玩耍，竞技。\n" +
        "直到一束强光划过天际，落在大地上。",

        "随之而来的是强烈的爆炸和遮天蔽日的紫色烟雾。",

        "星球表面发生了剧变。大地、树木、建筑都变成了碎片...",

        "缓缓升起，向烟雾中飘去。",

        "紫色烟雾之内，渐渐现出了一个可怕的身影，张开肥硕的双臂，贪婪的拥抱这些碎片。",

        "是土肥圆大魔王！",

        "嘻-嘻-嘻！我的星球又多了些漂亮的小玩意儿~！",

        "你这个恶魔！把家还给我们！",

        "小猪勇士和小伙伴们踏上了寻找家园的旅途...",
    };

    private bool needShowSkip;
    private UITweener[] tweener;

    public static void ShowStory(bool needShowSkip, Action onClose)
    {
        string prefabPath = "UIPrefabs/Logo/Story";
        GameObject obj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load<GameObject>(prefabPath));
        obj.name = "Story";
        Story ctrl = obj.GetComponent<Story>();
        ctrl.needShowSkip = needShowSkip;
        ctrl.onClose = onClose;
        ctrl.Init();
    }

    public GameObject[] openningTexture;
    public TweenAlpha storyTa, btnTa1, btnTa2;

    private int step = 0;
    private float waitTime;

    public void OpenningStoryAnimation()
    {
        btnTa1.PlayReverse();
        btnTa2.PlayReverse();
        this ["btn_next"].Set(false);
        step++;
        switch (step)
        {
            case 1:
                openningTexture[0].SetActive(true);
                waitTime = 1f;
                this["story"].Set(storyText[step - 1]);
                storyTa.PlayForward();
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                // Steps 2 to 5 use picture step-1 and tween step-2. For example, step 3 shows
                // openningTexture[2] and plays tweener[1].
                openningTexture[step - 1].SetActive(true);
                tweener[step - 2].PlayForward();
                waitTime = 1f;
                StartCoroutine(StoryTextAnimaiton(storyText[step - 1]));
                break;
            case 6:
                // Step 6 reveals three pictures and plays two tweens, and waits 3 seconds before
                // the next button returns.
                openningTexture[5].SetActive(true);
                openningTexture[6].SetActive(true);
                openningTexture[7].SetActive(true);
                tweener[4].PlayForward();
                tweener[5].PlayForward();
                waitTime = 3f;
                StartCoroutine(StoryTextAnimaiton(storyText[step - 1]));
                break;
            case 7:
            case 8:
                // Picture and tween indices shift here: step 7 shows openningTexture[8] and plays
                // tweener[6], and step 8 uses [9] and [7].
                openningTexture[step + 1].SetActive(true);
                tweener[step - 1].PlayForward();
                waitTime = 1f;
                StartCoroutine(StoryTextAnimaiton(storyText[step - 1]));
                break;
            case 9:
                waitTime = 0.5f;
                StartCoroutine(StoryTextAnimaiton(storyText[step - 1]));
                break;
            case 10:
                tweener[8].PlayForward();
                tweener[9].PlayForward();
                waitTime = 1.5f;
                StartCoroutine(StoryTextAnimaiton(storyText[step - 1]));
                break;
            // Last step shows the final picture; the next tap after it ends the story.
            case 11:
                openningTexture[step - 1].SetActive(true);
                waitTime = 1f;
                break;
            default:
                Close();
                break;
        }
    }

    private IEnumerator StoryTextAnimaiton(string text)
    {
        // Fades the current text out for 0.5s before replacing it, so the swap happens while the
        // text is faded out. Step 1 sets its text directly instead.
        storyTa.PlayReverse();
        yield return new WaitForSeconds(0.5f);
        this["story"].Set(text);
        storyTa.PlayForward();
    }

    private void Update()
    {
        if(waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            // Runs once, when the countdown crosses zero. waitTime then stays non-positive until
            // the next step sets it again.
            if (waitTime <= 0)
            {
                this["btn_next"].Set(true);
                btnTa1.PlayForward();
                btnTa2.PlayForward();
            }
        }
    }
}
