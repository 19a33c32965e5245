using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layout trigger that starts a forced battle when the hero enters it: its enemies come in, and
/// the camera holds (the warning shows, its walls keep the hero in) until every enemy in
/// needKilledEnemyList is dead.
/// </summary>
public class ForceBattleTrigger : SceneObjectScriptableBase
{
    /// <summary>
    /// True while a forced battle holds the camera.
    /// </summary>
    public static bool isForceBattle;

    /// <summary>
    /// The warning shown on the HUD while a forced battle holds.
    /// </summary>
    public static GameObject warnning;

    public List<Transform> needKilledEnemyList = new List<Transform>();

    /// <summary>
    /// True for the trigger of a force-moving level, which LevelManager keeps as
    /// forceMovingBattlerTrigger.
    /// </summary>
    public bool isForceMoving;

    /// <summary>
    /// Air walls that keep the hero in the held camera's view while the battle holds.
    /// </summary>
    public GameObject walls;

    private bool started;

    private void OnTriggerEnter(Collider collider)
    {
        if (started || !collider.tag.Equals("Player"))
        {
            return;
        }
        started = true;
        SpawnEnemies();
        needKilledEnemyList.RemoveAll(enemy => enemy == null || !enemy.gameObject.activeInHierarchy);
        if (needKilledEnemyList.Count == 0)
        {
            return;
        }
        isForceBattle = true;
        if (walls != null)
        {
            walls.SetActive(true);
        }
        if (warnning == null)
        {
            warnning = NGUITools.AddChild(UIManager.uiRoot, Resources.Load<GameObject>("UIPrefabs/MainGame/Warning"));
        }
        if (isForceMoving)
        {
            LevelManager.Instance.forceMovingBattlerTrigger = this;
        }
        else
        {
            LevelManager.Instance.forceBattleTrigger = this;
        }
    }

    /// <summary>
    /// The enemies placed under the trigger's own "Enemies" (named "Prefab_mode_type" as in the
    /// layout's "Enemies") come in as the battle starts, already after the hero, and are listed.
    /// </summary>
    private void SpawnEnemies()
    {
        Transform enemyRoot = transform.Find("Enemies");
        if (enemyRoot == null)
        {
            return;
        }
        foreach (Transform place in enemyRoot)
        {
            string[] parts = place.name.Split('_');
            Transform enemy = UIManager.enemySpawnPool.Spawn(parts[0], place.position, Quaternion.identity);
            enemy.GetComponent<EnemySpeicalAI>().Init((Enemy_Speical_AI)int.Parse(parts[1]), (Enemy_Speical_AI_Type)int.Parse(parts[2]));
            EnemyLeftOrRightFind groundAI = enemy.GetComponent<EnemyLeftOrRightFind>();
            if (groundAI)
            {
                groundAI.isForceBattle = true;
            }
            EnemyFlyFollow flyAI = enemy.GetComponent<EnemyFlyFollow>();
            if (flyAI)
            {
                flyAI.isForceBattle = true;
            }
            needKilledEnemyList.Add(enemy);
        }
    }

    /// <summary>
    /// An enemy died: when the last listed one is gone, the battle ends and the camera follows
    /// again.
    /// </summary>
    public void KillEnemy(Transform enemy)
    {
        needKilledEnemyList.Remove(enemy);
        if (!started || needKilledEnemyList.Count > 0)
        {
            return;
        }
        isForceBattle = false;
        if (walls != null)
        {
            walls.SetActive(false);
        }
        if (warnning != null)
        {
            Destroy(warnning);
            warnning = null;
        }
        if (LevelManager.Instance.forceBattleTrigger == this)
        {
            LevelManager.Instance.forceBattleTrigger = null;
        }
        if (LevelManager.Instance.forceMovingBattlerTrigger == this)
        {
            LevelManager.Instance.forceMovingBattlerTrigger = null;
        }
    }
}
