using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layout trigger that starts a forced battle when the hero enters it: the camera holds (and the
/// warning shows) until every enemy in needKilledEnemyList is dead.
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

    private bool started;

    private void OnTriggerEnter(Collider collider)
    {
        if (started || !collider.tag.Equals("Player"))
        {
            return;
        }
        started = true;
        needKilledEnemyList.RemoveAll(enemy => enemy == null || !enemy.gameObject.activeInHierarchy);
        if (needKilledEnemyList.Count == 0)
        {
            return;
        }
        isForceBattle = true;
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
