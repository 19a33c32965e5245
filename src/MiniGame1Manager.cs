using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The first mini game's arena (the view "New/MiniGame/MiniGame1"): puts the player's hero on
/// playerPos, and while MiniGame1UIManager's clock runs spawns one enemy every spawnInterval
/// seconds: first the air enemies owed (airEnemyCount; one knocked out or flown off is owed
/// again), then the special ground enemies owed (specialEnemyCount; each a reward or a punishment),
/// else a plain ground enemy while fewer than groundEnemyMax walk. score is what the knocked-out
/// enemies' tags have brought in.
/// </summary>
public class MiniGame1Manager : MonoBehaviour
{
    public static MiniGame1Manager Instance;

    public int score;

    public int airEnemyCount;

    public int specialEnemyCount;

    public MiniGame1Player player;

    /// <summary>
    /// From StartChallenge to ChallengeFinished.
    /// </summary>
    public bool isPlaying;

    public Transform playerPos;

    public Transform[] airSpawnPoints;

    public Transform[] groundSpawnPoints;

    public string airEnemyName = "MiniGame1EnemyAir";

    public string groundEnemyName = "MiniGame1EnemyGround";

    public int airEnemyMax = 3;

    public int specialEnemyMax = 1;

    public int groundEnemyMax = 2;

    public float spawnInterval = 1f;

    /// <summary>
    /// The chance that an air enemy carries a reward.
    /// </summary>
    public float rewardRate = 0.2f;

    private float nextSpawnTime;

    private readonly List<MiniGame1EnemyCtrl> enemies = new List<MiniGame1EnemyCtrl>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        string hero = "Pig" + UIManager.playerInfo.characterid;
        GameObject model = Instantiate(Resources.Load<GameObject>("New/Player/" + hero + "/" + hero), playerPos.position, Quaternion.Euler(0f, 180f, 0f));
        model.name = hero;
        player = model.AddComponent<MiniGame1Player>();
    }

    public void StartChallenge()
    {
        score = 0;
        airEnemyCount = airEnemyMax;
        specialEnemyCount = specialEnemyMax;
        isPlaying = true;
    }

    void Update()
    {
        if (!isPlaying || MiniGame1UIManager.Instance.challengeTime <= 0f || Time.time < nextSpawnTime)
        {
            return;
        }
        nextSpawnTime = Time.time + spawnInterval;
        enemies.RemoveAll(e => !IsAlive(e));
        if (airEnemyCount > 0)
        {
            airEnemyCount--;
            MiniGame1EnemyAirAI enemy = Spawn(airEnemyName, airSpawnPoints).GetComponent<MiniGame1EnemyAirAI>();
            enemy.isReward = Random.value < rewardRate;
            enemy.Build();
        }
        else if (specialEnemyCount > 0)
        {
            specialEnemyCount--;
            MiniGame1EnemyGroundAI enemy = Spawn(groundEnemyName, groundSpawnPoints).GetComponent<MiniGame1EnemyGroundAI>();
            enemy.isReward = Random.Range(0, 2) == 0;
            enemy.isPunish = !enemy.isReward;
            enemy.Build(true);
        }
        else if (enemies.OfType<MiniGame1EnemyGroundAI>().Count(e => !e.isSpecial) < groundEnemyMax)
        {
            MiniGame1EnemyGroundAI enemy = Spawn(groundEnemyName, groundSpawnPoints).GetComponent<MiniGame1EnemyGroundAI>();
            enemy.isReward = false;
            enemy.isPunish = false;
            enemy.Build(false);
        }
    }

    /// <summary>
    /// A still copy of the enemy at one of the points; the caller builds it.
    /// </summary>
    private Transform Spawn(string enemyName, Transform[] points)
    {
        Transform point = points[Random.Range(0, points.Length)];
        Transform enemy = UIManager.enemySpawnPool.Spawn(enemyName, point.position, Quaternion.identity);
        enemy.GetComponent<EnemyControll>().ClearForce();
        enemies.Add(enemy.GetComponent<MiniGame1EnemyCtrl>());
        return enemy;
    }

    private static bool IsAlive(MiniGame1EnemyCtrl enemy)
    {
        return enemy != null && enemy.gameObject.activeInHierarchy && enemy.gameObject.layer == LayerMask.NameToLayer("Enemy");
    }

    /// <summary>
    /// Time is up: no more enemies, and those still about go back to the pool.
    /// </summary>
    public void ChallengeFinished()
    {
        isPlaying = false;
        foreach (MiniGame1EnemyCtrl enemy in enemies.Where(IsAlive).ToList())
        {
            UIManager.enemySpawnPool.Despawn(enemy.transform);
        }
        enemies.Clear();
    }
}
