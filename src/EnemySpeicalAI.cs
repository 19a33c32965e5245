/*
 * Sets up an enemy's special behaviour mode and, for ground enemies in the Trigger or InTheAir
 * modes, keeps them hidden until the player comes near and then reveals them. Init looks up the
 * ground and flying AI components and runs the setup for each one present. Fly setup also builds
 * the enemy's stats from the level and registers them. Each frame, Update measures the player
 * distance and calls CheckDistanceByPlayer for the two hidden modes. A reveal switches the mode to
 * Normal and sets isSpawned, which ends all later Update work.
 */
using UnityEngine;

public class EnemySpeicalAI : MonoBehaviour {

	public EnemyLeftOrRightFind enemyGroundAI;
	public EnemyFlyFollow enemyFlyAI;

	public Enemy_Speical_AI enemySpeicalAI;
	public Enemy_Speical_AI_Type enemySpeicalAIType;

	/// <summary>
	/// True once a hidden enemy has been revealed. Init clears it, and Update does nothing while it
	/// is set.
	/// </summary>
	protected bool isSpawned;

	/// <summary>
	/// The components are looked up on every call. When both are present, both setups run and both
	/// store the same mode.
	/// </summary>
	public virtual void Init(Enemy_Speical_AI _enemySpeicalAI, Enemy_Speical_AI_Type _enemySpeicalAIType) {
		enemyGroundAI = GetComponent<EnemyLeftOrRightFind>();
		enemyFlyAI = GetComponent<EnemyFlyFollow>();

		// Cleared before setup so that a reinitialised enemy in a hidden mode is checked again by
		// Update.
		isSpawned = false;

		if (enemyGroundAI != null) {
			InitGroundEnemy(_enemySpeicalAI);
		}

		if (enemyFlyAI != null) {
			InitFlyEnemy(_enemySpeicalAI);
		}

		enemySpeicalAIType = _enemySpeicalAIType;
	}

	public virtual void InitGroundEnemy(Enemy_Speical_AI _enemySpeicalAI) {
		// These defaults apply before the switch, and each case overrides only what differs. A
		// mode with no case keeps the defaults and leaves the collider and AI enable state as they
		// were.
		enemyGroundAI.m_EnemyAIData.warningDistance = 2.5f;
		enemyGroundAI.m_EnemyAIData.isHide = false;
		enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
		enemyGroundAI.specialAI = false;

		enemySpeicalAI = _enemySpeicalAI;

		enemyGroundAI.enemyShield.SetActive(false);
		// Likewise only the hidden modes keep the body kinematic.
		enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = false;

		switch (enemySpeicalAI) {
		case Enemy_Speical_AI.Enemy_SpeicalAI_Normal:
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;

			enemyGroundAI.distanceByPlayer = 1.5f;
			
			// Renderers are turned on only when the first skinned renderer is off, which takes it
			// as a flag for the whole set. This undoes the hidden state left by SetToReadyState,
			// and it needs at least one skinned renderer in the list.
			if (!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled) {
				foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
					sm.enabled = true;
				}
				foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
					mr.enabled = true;
				}
			}
			
			break;
		// Does not enable the collider, AI or renderers here. CheckDistanceByPlayer hides the
		// enemy on its first frame and reveals it once the player is within 1.5 units.
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger:
			enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = true;
			enemyGroundAI.distanceByPlayer = 1.5f;
			enemyGroundAI.m_EnemyAIData.isHide = true;
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir:
			enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = true;
			// Lifted 5 units, so that after the reveal gravity drops it and its AI starts only
			// once it lands.
			transform.position += Vector3.up * 5f;
			enemyGroundAI.distanceByPlayer = 1.5f;
			enemyGroundAI.m_EnemyAIData.isHide = true;
			if (!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled) {
				foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
					sm.enabled = true;
				}
				foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
					mr.enabled = true;
				}
			}
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1:
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;	
			// Both patrol modes walk toward a target instead of walking normally, and Patrol2 also
			// shows the shield.
			enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_target;
			if (!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled) {
				
				foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
					sm.enabled = true;
				}
				foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
					mr.enabled = true;
				}
			}
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2:
			enemyGroundAI.m_Collider.enabled = true;
			enemyGroundAI.enabled = true;	
			enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_target;
			enemyGroundAI.enemyShield.SetActive(true);
			if (!enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled) {
				foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
					sm.enabled = true;
				}
				foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
					mr.enabled = true;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Turns on the flyer's solid collider and its AI, then fills its stats from the level's
	/// per-index attack and hp.
	/// </summary>
	public virtual void InitFlyEnemy(Enemy_Speical_AI _enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal) {
		enemyFlyAI.m_Collider.enabled = true;
		enemyFlyAI.m_Collider.isTrigger = false;
		enemyFlyAI.enabled = true;

		int attack = LevelManager.Instance.GetEnemyAttack(enemyFlyAI.m_EnemyAIData.enemyIndex);
		int maxhp = LevelManager.Instance.GetEnemyHp(enemyFlyAI.m_EnemyAIData.enemyIndex);
		// GameDataEnemy takes attack, defense, hp, dodge and critical in that order, so defense,
		// dodge and critical are zero here.
		enemyFlyAI.m_EnemyAIData.Build(new GameDataEnemy(attack, 0, maxhp, 0, 0));
		LevelManager.Instance.enemies.Add(enemyFlyAI.m_EnemyAIData);

		enemyFlyAI.m_EnemyAIData.warningDistance = 4f;
		enemyFlyAI.m_EnemyAIData.isHide = false;
		enemySpeicalAI = _enemySpeicalAI;

		// Only Patrol1 targets, and every other listed mode patrols, so flyers never use the
		// hidden modes.
		switch (enemySpeicalAI) {
		case Enemy_Speical_AI.Enemy_SpeicalAI_Normal:
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger:
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir:
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol2:
			enemyFlyAI.enemyAI = Enemy_AIR_AI.air_ai_patrol;
			break;
		case Enemy_Speical_AI.Enemy_SpeicalAI_Patrol1:
			enemyFlyAI.enemyAI = Enemy_AIR_AI.air_ai_target;
			break;
		}
	}

	/// <summary>
	/// Hides a ground enemy completely by turning off its renderers, collider, gravity, AI and
	/// animator. The reveal branches below turn each of these back on.
	/// </summary>
	protected void SetToReadyState() {
		foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
			sm.enabled = false;
		}
		foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
			mr.enabled = false;
		}
		enemyGroundAI.m_Collider.enabled = false;
		enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = false;
		enemyGroundAI.enabled = false;
		
		enemyGroundAI.m_EnemyControll.MAnimator.enabled = false;
	}

	/// <summary>
	/// Updates nothing before the game starts, during the guide, after the enemy has been
	/// revealed, or for a flyer, which has no ground AI to hide.
	/// </summary>
	protected virtual void Update() {
		if (!LevelManager.gameIsBegin) {
			return;
		}
		if (GameGuideManager.isGuiding) {
			return;
		}
		if (isSpawned || enemyGroundAI == null) {
			return;
		}
		// When there is no player, distance keeps its old value, and the Trigger branch skips a
		// distance of exactly 99999.
		if (PlayerController.curPlayer != null && enemyGroundAI) {
			enemyGroundAI.distance = Vector2.Distance(PlayerController.curPlayer.transform.position, transform.position);
		}

		// Normal and patrol modes need no per-frame work here.
		switch (enemySpeicalAI) {
		case Enemy_Speical_AI.Enemy_SpeicalAI_Trigger:
		case Enemy_Speical_AI.Enemy_SpeicalAI_InTheAir:
			CheckDistanceByPlayer();
			break;
		}
	}

	protected void CheckDistanceByPlayer() {
		if (PlayerController.curPlayer == null) {
			return;
		}
		// The first call after init hides a still-visible enemy. Later calls see the renderer off,
		// or the body no longer kinematic once an in-air reveal has begun, and skip this.
		if (enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers[0].enabled && enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic) {
			SetToReadyState();
		}
		// Trigger compares the full 2D distance with distanceByPlayer. For example, a player 1.2
		// units away with a threshold of 1.5 reveals the enemy at once, with physics and AI
		// enabled in the same frame.
		if (enemySpeicalAI == Enemy_Speical_AI.Enemy_SpeicalAI_Trigger) {

			if (enemyGroundAI.distance != 99999f) {
				if (enemyGroundAI.distance <= enemyGroundAI.distanceByPlayer) {
					enemyGroundAI.m_EnemyControll.MAnimator.enabled = true;
					foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
						sm.enabled = true;
					}
					foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
						mr.enabled = true;
					}
					enemyGroundAI.enabled = true;
					enemyGroundAI.m_Collider.enabled = true;
					enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = true;
					enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = false;

					UIManager.enemySpawnPool.Spawn("Effect_EnemySpawn", transform.position, Quaternion.identity);

					enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
					// Switching to Normal and setting isSpawned stop Update from calling this
					// again.
					enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal;
					isSpawned = true;

					enemyGroundAI.m_EnemyAIData.isHide = false;

					enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(enemyGroundAI.m_EnemyControll.ani_Idle);
				}
			}
		} else {
			// InTheAir checks only the horizontal gap, so an enemy 5 units up still reveals when
			// the player is within 1.5 in x. Physics starts first, while the AI, animator and
			// spawn effect wait for m_ColliderBelow. Until the enemy lands, this block runs again
			// each frame.
			if (Mathf.Abs(PlayerController.curPlayer.transform.position.x - transform.position.x) <= enemyGroundAI.distanceByPlayer) {
				foreach (SkinnedMeshRenderer sm in enemyGroundAI.m_EnemyAIData.skinnedMeshRenderers) {
					sm.enabled = true;
				}
				foreach (MeshRenderer mr in enemyGroundAI.m_EnemyAIData.meshRenderers) {
					mr.enabled = true;
				}
				enemyGroundAI.m_EnemyControll.MRigidbody.useGravity = true;
				enemyGroundAI.m_EnemyControll.MRigidbody.isKinematic = false;
				enemyGroundAI.m_Collider.enabled = true;
				if (enemyGroundAI.m_EnemyControll.m_ColliderBelow) {
					enemyGroundAI.m_EnemyControll.MAnimator.enabled = true;
					enemyGroundAI.enabled = true;
					
					UIManager.enemySpawnPool.Spawn("Effect_EnemySpawn", transform.position, Quaternion.identity);
					
					enemyGroundAI.enemyAI = Enemy_GROUND_AI.enemy_walk_normal;
					enemySpeicalAI = Enemy_Speical_AI.Enemy_SpeicalAI_Normal;
					isSpawned = true;
					
					enemyGroundAI.m_EnemyAIData.isHide = false;

					enemyGroundAI.m_EnemyControll.MAnimator.SetTrigger(enemyGroundAI.m_EnemyControll.ani_Idle);
				}
			}
		}
	}

	/// <summary>
	/// Empty virtual hooks for subclasses.
	/// </summary>
	public virtual void SpeicalAI1() {
		
	}
	
	public virtual void SpeicalAI2() {
		
	}

	public virtual void SpeicalAI3() {
		
	}
}
