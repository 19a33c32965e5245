/*
 * Replaces each Enemy-tagged collider entering this trigger with a pooled Effect_FallInWater
 * instance at its position, then despawns the enemy.
 */
using UnityEngine;

public class MiniGameEffectTrigger : MonoBehaviour {
    
	void OnTriggerEnter(Collider collider)
	{
		if(collider.tag.Equals("Enemy"))
		{
			UIManager.enemySpawnPool.Spawn("Effect_FallInWater", collider.transform.position, Quaternion.identity);
			UIManager.enemySpawnPool.Despawn(collider.transform);
		}
	}
}
