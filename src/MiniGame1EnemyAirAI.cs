/*
 * Moves a mini-game flying enemy sideways in its facing direction while zigzagging up and down,
 * and applies its reward or score when it dies. Build must run first: it fetches the controller,
 * turns off gravity, sets the Enemy layer, attaches a label and fixes the speed. Die hands the
 * body to gravity on the Object layer and counts it toward the air enemy total.
 */
using UnityEngine;

public class MiniGame1EnemyAirAI : MiniGame1EnemyCtrl {
	
	public float patrolTime;
	public int verticalDirection;
	
	public string deadEffectName;
	public Transform deadPos;

	public void Build() {
		m_EnemyControll = GetComponent<EnemyControll>();
		m_EnemyControll.MRigidbody.useGravity = false;
		m_EnemyControll.MRigidbody.isKinematic = false;

		gameObject.layer = LayerMask.NameToLayer("Enemy");

		animator.SetTrigger("walk");

		RotateLookAtTarget();

		patrolTime = 1f;

		// Starts moving up or down at random. Update flips the direction after the first second
		// and then every 1.5 to 2.5 seconds.
		verticalDirection = Random.Range(0, 2) == 0 ? 1 : -1;

		if (isReward) {
			// Integer Random.Range excludes its maximum, so the index is 0 or 1, matching the two
			// cases in Die.
			rewardIndex = Random.Range(0, 2);
			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, rewardContent[rewardIndex]);
		} else {

			tip = MiniGameEnemyTag.ShowMiniGameEnemyTag(tipPos, "+" + score);
		}

		speed = tempSpeed;
		// Speed is 1.5 times the base once challengeTime is 10 or lower. For example, a base of
		// 0.04 becomes 0.06.
		speed *= MiniGame1UIManager.Instance.challengeTime > 10f ? 1f : 1.5f;
	}

	void Update() {
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);

		if (stateInfo.IsName("walk")) {
			// Each frame's step is speed times timeScale, so the enemy stops moving when timeScale
			// is 0.
			transform.localPosition += Vector3.right * speed * (int)m_EnemyControll.MDirection * Time.timeScale;

			patrolTime -= Time.deltaTime;
			if (patrolTime <= 0) {
				patrolTime = Random.Range(1.5f, 2.5f);
				verticalDirection = -verticalDirection;
			}
			transform.localPosition += Vector3.up * speed * verticalDirection * Time.timeScale;
		}
	}

	public void Die() {
		m_EnemyControll.MRigidbody.useGravity = true;
		m_EnemyControll.MRigidbody.isKinematic = false;
		gameObject.layer = LayerMask.NameToLayer("Object");
		animator.SetTrigger("hurt");
		MiniGame1Manager.Instance.airEnemyCount ++;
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
		} else {
			tip.NormalDismissAnimation(score);
		}
	}
}
