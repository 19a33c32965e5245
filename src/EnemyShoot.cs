/*
 * Fires a named bullet from the enemy spawn pool at the muzzle or at a given transform. The bullet
 * is set up with this component's speed and the controlling enemy's direction, attack and critical
 * values.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour {
	
	[SerializeField]
	protected float m_Speed;

	public Transform m_Muzzle;

	[SerializeField]
	public string m_Bullet;

	/// <summary>
	/// Virtual so subclasses can change how firing works.
	/// </summary>
	public virtual void Shoot(EnemyControll ctrl) {
		GameObject bullet = UIManager.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bullet.transform.localPosition = m_Muzzle.position;

		EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
		enemyBullet.Initialze(this.gameObject, ctrl.MDirection,  m_Speed, ctrl.MEnemyData.DataAttack, true, ctrl.MEnemyData.DataCritical);
	}

	/// <summary>
	/// Same steps as the virtual Shoot but starts at shootPos. It cannot be overridden, so a
	/// subclass override of the other overload does not change this one.
	/// </summary>
	public void Shoot(EnemyControll ctrl, Transform shootPos){
		GameObject bullet = UIManager.enemySpawnPool.Spawn(m_Bullet).gameObject;
		bullet.transform.localPosition = shootPos.position;
		
		EnemyBullet enemyBullet = bullet.GetComponent<EnemyBullet>();
		enemyBullet.Initialze(this.gameObject, ctrl.MDirection,  m_Speed, ctrl.MEnemyData.DataAttack, true, ctrl.MEnemyData.DataCritical);
	}
}
