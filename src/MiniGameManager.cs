using System.Linq;
using UnityEngine;

/// <summary>
/// The "MiniGame" scene's manager: points the UI roots at this scene, builds the arena of the mini
/// game miniGameType names ("New/MiniGame/MiniGame1" or "MiniGame2", whose manager runs the round)
/// and opens its panel.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
    public static MINIGAMETYPE miniGameType = MINIGAMETYPE.MiniGame1;

    public static MiniGameManager Instance;

    void Awake()
    {
        Instance = this;
        UIManager.uiRoot = GameObject.Find("UI Root");
        UIManager.popupRoot = GameObject.Find("Popup Root");
        UIManager.uiPool = GameObject.Find("UIPool").GetComponent<SpawnPool>();
    }

    void Start()
    {
        string name = miniGameType.ToString();
        Instantiate(Resources.Load<GameObject>("New/MiniGame/" + name)).name = name;
        if (miniGameType == MINIGAMETYPE.MiniGame1)
        {
            MiniGame1UIManager.OpenMiniGame1Panel(UIManager.uiRoot);
        }
        else
        {
            MiniGame2UIManager.OpenMiniGame2Panel(UIManager.uiRoot);
        }
        GameAudioManager.PlayBGM("bgm_game");
    }

    /// <summary>
    /// Puts back everything the mini game took from the enemy and player pools, which outlive the
    /// scene.
    /// </summary>
    public void UnloadSpawnPool()
    {
        foreach (SpawnPool pool in new[] { UIManager.enemySpawnPool, UIManager.playerSpawnPool })
        {
            foreach (Transform spawned in pool.transform.Cast<Transform>().ToList())
            {
                if (pool.IsSpawned(spawned))
                {
                    pool.Despawn(spawned);
                }
            }
        }
    }
}
