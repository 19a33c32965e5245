/*
 * Counts each Enemy-tagged collider entering this trigger on the MiniGame1Manager singleton, then
 * despawns it to the shared enemy pool.
 */
using UnityEngine;

public class MiniGameDeadTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Equals("Enemy"))
		{
            MiniGame1EnemyGroundAI enemyGroundAI = collider.GetComponent<MiniGame1EnemyGroundAI>();
            // Colliders lacking the ground AI component fall through to the air enemy count.
            if (enemyGroundAI && enemyGroundAI.isSpecial)
            {
                MiniGame1Manager.Instance.specialEnemyCount++;
            }
            else
            {
                MiniGame1Manager.Instance.airEnemyCount++;
            }
            UIManager.enemySpawnPool.Despawn(collider.transform);
		}
	}
}
