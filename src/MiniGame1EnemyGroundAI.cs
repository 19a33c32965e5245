/*
 * Walks a mini-game ground enemy along platforms, turning it round at ledges, and applies its
 * score, reward or punishment when it dies. Build must run before Update: it fetches the
 * controller, stops its velocity, sets the Enemy layer and the walk trigger, picks a random reward
 * or punishment label, and sets the speed. A reward takes precedence over a punishment in both
 * Build and Die.
 */
using UnityEngine;

public class MiniGame1EnemyGroundAI : MiniGame1EnemyCtrl {

	public bool isPunish;
	public bool isSpecial;

	public void Build(bool isSpecial) {
		m_EnemyControll = GetComponent<EnemyControll>();
		m_EnemyControll.MRigidbody.velocity = Vector3.zero;
		gameObject.layer = LayerMask.NameToLayer("Enemy");
		this.isSpecial = isSpecial;
		animator.SetTrigger("walk");

		RotateLookAtTarget();

		if (isReward) {
			rewardIndex = Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, rewardContent[rewardIndex]);
		} 
		else if (isPunish) {
			punishIndex = Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, punishContent[punishIndex]);
		}
		else {
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, "+" + score);
		}
		
		speed = tempSpeed;
		speed *= MiniGame1UIManager.Instance.challengeTime > 10f ? 1f : 1.5f;
	}
	
	void Update() {
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);

		// Moves only while the enemy is in the walk state and standing on ground.
		if (stateInfo.IsName("walk") && m_EnemyControll.m_ColliderBelow) { 
			transform.localPosition += Vector3.right * speed * (int)m_EnemyControll.MDirection * Time.timeScale;
		}
		
		// Turns round at a ledge edge, on either side only while grounded.
		if ((m_EnemyControll.m_ColliderBelow && m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_left && 
			!m_EnemyControll.m_ColliderLeftBelow)
		    ||(m_EnemyControll.m_ColliderBelow && m_EnemyControll.MDirection == Enemy_Direction.enemy_dir_right && 
		   !m_EnemyControll.m_ColliderRightBelow)) {
			// Flips direction by negating its integer value, so left and right must be opposite
			// numbers.
			m_EnemyControll.MDirection = (Enemy_Direction)(-(int)m_EnemyControll.MDirection);
		}
	}

	public void Die() {
		// Applies an impulse of 10 along world z, and the layer moves to Object.
		m_EnemyControll.MRigidbody.AddForce(Vector3.forward * 10, ForceMode.Impulse);
		gameObject.layer = LayerMask.NameToLayer("Object");
		animator.SetTrigger("hurt");
		// The isSpecial flag set by Build counts toward the special total whatever the reward or
		// punishment.
		if (isSpecial) {
			MiniGame1Manager.Instance.specialEnemyCount ++;
		}
		if (isReward) {
			switch (rewardIndex) {
			case 0:
				MiniGame1UIManager.Instance.challengeFreezeTime = 3f;
				UIManager.uiPool.Spawn("Effect_Freeze");
				break;
			case 1:
				MiniGame1UIManager.Instance.extraEquipmentCardCount ++;
				MiniGame1UIManager.Instance.ExtraCardAnimation();
				break;
			}
			tip.SpecialDismissAnimation();
		} else if (isPunish) {
			switch (punishIndex) {
			case 0:
				// Punishment 0 takes 3 from challengeTime and ends the challenge at once if the
				// result is 0 or below. For example, 2 becomes -1 and the challenge finishes.
				MiniGame1UIManager.Instance.challengeTime -= 3f;
				if (MiniGame1UIManager.Instance.challengeTime <= 0) {
					MiniGame1UIManager.Instance.ChallengeFinished();
				}
				MiniGame1UIManager.Instance.TimeMinusAnimation();
				break;
			case 1:
				// Punishment 1 sets the player's slowDownTime to 5 and spawns a slow effect at the
				// player.
				MiniGame1Manager.Instance.player.slowDownTime = 5f;
				UIManager.playerSpawnPool.Spawn("Effect_Slow", MiniGame1Manager.Instance.player.transform.position, 
				                   Quaternion.identity);
				break;
			}
			tip.SpecialDismissAnimation();
		} else {
			tip.NormalDismissAnimation(score);
		}
	}
}
