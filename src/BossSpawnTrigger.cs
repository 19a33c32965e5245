/*
 * Level trigger that starts a boss fight when the player first enters it. It opens the scene air
 * walls, creates the boss and the boss air walls, and moves the camera. After that it spawns the
 * helper enemies placed under a sibling Enemies node, one per second. Build supplies the boss
 * phase and facing from level data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossSpawnTrigger : SceneObjectScriptableBase
{
    [SerializeField]
    private BoxCollider trigger;

    private int phase;
    private BossAIBase.Boss_Direction_Enum direction;

    [SerializeField]
    private List<Transform> enemyList = new List<Transform>();

    public override void Build(params string[] properties)
    {
        phase = int.Parse(properties[0]);
        // L maps to -1, R to 1, and anything else to 0 before the cast.
        direction = (BossAIBase.Boss_Direction_Enum)(properties[1].Equals("L") ? -1 : properties[1].Equals("R") ? 1 : 0);
    }

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.tag.Equals ("Player")) 
		{
			SpawnBoss ();
			StartCoroutine (SpawnEnemy ());
            // Disabling the trigger makes the fight start only once.
            trigger.enabled = false;
		}
	}

    private void SpawnBoss()
    {
        LevelManager.Instance.sceneManager.leftAirWall.gameObject.SetActive(false);
        LevelManager.Instance.sceneManager.rightAirWall.gameObject.SetActive(false);

		// The result includes bossRoot itself; children are matched by name, so a renamed marker
		// skips its step.
		Transform[] bossTransforms = LevelManager.Instance.sceneManager.bossRoot.GetComponentsInChildren<Transform>();

		foreach (Transform t in bossTransforms)
		{
			switch (t.name)
			{
				case "BossPos":
					LevelManager.Instance.CreateBoss((Boss_Type_Enum)LevelManager.Instance.stMap.bossID, (BossAIBase.Boss_Phase_Enum)phase, direction, t.position);
					MainGameUIManager.Instance.UpdateBossHp (0, false);
					break;

				case "LeftBossAirWall":
				case "RightBossAirWall":
					NGUITools.AddChild (t.gameObject, Resources.Load<GameObject> ("New/SceneObject/AirWall"));
					break;

				case "CameraPos":
					PlayerController.curPlayer.CameraMoveToBossPosAnim (LevelManager.Instance.stMap.bossID == 5 ? 2f : 0);
					break;
			}
		}
    }

	private IEnumerator SpawnEnemy()
	{
		yield return new WaitForSeconds (4f);

		Transform enemyRoot = transform.parent.Find ("Enemies");
		if (enemyRoot)
		{
			for (int i = 0; i < enemyRoot.childCount; i++)
			{
				// Child names encode the pool prefab, special AI and AI type separated by
				// underscores, so X_2_1 spawns X with AI 2 and type 1. A name with fewer parts or
				// non-numeric fields throws and ends the coroutine.
				Transform enemy = UIManager.enemySpawnPool.Spawn (enemyRoot.GetChild (i).name.Split ('_')[0]);
				enemy.position = enemyRoot.GetChild (i).position;


                EnemyLeftOrRightFind groundAI = enemy.GetComponent<EnemyLeftOrRightFind>();
				if (groundAI)
				{
                    groundAI.distanceByPlayer = 10;
                    groundAI.m_EnemyAIData.warningDistance *= 10;
				}

				EnemyFlyFollow flyAI = enemy.GetComponent<EnemyFlyFollow> ();
				if (flyAI)
				{
                    flyAI.m_EnemyAIData.warningDistance *= 10;
				}

				enemy.GetComponent<EnemySpeicalAI> ().Init (
					(Enemy_Speical_AI)int.Parse (enemyRoot.GetChild (i).name.Split ('_')[1]),
					(Enemy_Speical_AI_Type)int.Parse (enemyRoot.GetChild (i).name.Split ('_')[2])
				);

				enemyList.Add (enemy);

				yield return new WaitForSeconds (1f);
			}
		}
	}
}
