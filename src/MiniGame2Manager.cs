using System.Collections;
using UnityEngine;

/// <summary>
/// The second mini game (the view "New/MiniGame/MiniGame2"): each round the hero roleId names (the
/// player's hero, whose cards the round pays) peeks out of one of the boxes for a moment, shorter
/// with every correct answer, then hides. The player answers with the box it hid in (Answer 1..3,
/// or a touch on the box); a correct answer grows MiniGame2UIManager's bar and the eighth wins the
/// round, a wrong one loses it and shows where the hero was. Answers count only while the hero is
/// hidden and the panel's mask is down.
/// </summary>
public class MiniGame2Manager : MonoBehaviour
{
    public static MiniGame2Manager Instance;

    public int correctCount;

    public int roleId;

    public Transform[] boxes;

    /// <summary>
    /// Seconds the hero shows in the first round; each correct answer takes showTimeStep off.
    /// </summary>
    public float showTime = 1f;

    public float showTimeStep = 0.08f;

    /// <summary>
    /// Seconds between an answer (or the start) and the hero showing.
    /// </summary>
    public float roundDelay = 0.5f;

    private GameObject hero;

    private int hidingBox;

    private int answer;

    private bool waiting;

    void Awake()
    {
        Instance = this;
        roleId = UIManager.playerInfo.characterid;
        string name = "Pig" + roleId;
        hero = Instantiate(Resources.Load<GameObject>("New/Player/" + name + "/" + name));
        hero.name = name;
        hero.GetComponent<Rigidbody>().isKinematic = true;
        hero.SetActive(false);
    }

    /// <summary>
    /// The rounds, run by the panel once the player starts.
    /// </summary>
    public IEnumerator StartChallenge()
    {
        correctCount = 0;
        while (correctCount < 8)
        {
            yield return new WaitForSeconds(roundDelay);
            hidingBox = Random.Range(1, boxes.Length + 1);
            ShowHero();
            yield return new WaitForSeconds(showTime - showTimeStep * correctCount);
            hero.SetActive(false);
            answer = 0;
            waiting = true;
            while (answer == 0)
            {
                yield return null;
            }
            waiting = false;
            if (answer != hidingBox)
            {
                ShowHero();
                MiniGame2UIManager.Instance.ChallengeFinished(false);
                yield break;
            }
            correctCount++;
            yield return MiniGame2UIManager.Instance.ProgressBarAnimation();
        }
        MiniGame2UIManager.Instance.ChallengeFinished(true);
    }

    /// <summary>
    /// The player's answer: the box (1 is the left) the hero hid in.
    /// </summary>
    public void Answer(int box)
    {
        if (!waiting || box < 1 || box > boxes.Length || MiniGame2UIManager.Instance["mask"].target.gameObject.activeSelf)
        {
            return;
        }
        answer = box;
    }

    void Update()
    {
        RaycastHit hit;
        if (Input.GetMouseButtonDown(0) && !UICamera.Raycast(Input.mousePosition)
            && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f, LayerMask.GetMask("SceneObject")))
        {
            Answer(System.Array.IndexOf(boxes, hit.transform) + 1);
        }
    }

    private void ShowHero()
    {
        hero.transform.position = boxes[hidingBox - 1].position + Vector3.up;
        hero.SetActive(true);
    }
}
