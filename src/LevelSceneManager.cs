using UnityEngine;

/// <summary>
/// The root of a level's layout: its bounds, air walls, escape point, boss root and boss camera
/// place, and the challenge trigger that counts kills in the challenge modes.
/// </summary>
public class LevelSceneManager : MonoBehaviour
{
    public Transform leftBound;

    public Transform rightBound;

    public Transform leftAirWall;

    public Transform rightAirWall;

    public GameObject escape;

    public Transform bossRoot;

    public Transform bossCameraPos;

    public ForceBattleTrigger challengeTrigger;
}
