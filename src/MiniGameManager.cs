using UnityEngine;

/// <summary>
/// The "MiniGame" scene's manager: starts the mini game miniGameType names.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
    public static MINIGAMETYPE miniGameType = MINIGAMETYPE.MiniGame1;
}
