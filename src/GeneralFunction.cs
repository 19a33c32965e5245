using UnityEngine;

public class GeneralFunction {

	/// <summary>
	/// Draws a debug ray and casts it.
	/// </summary>
	/// <returns>The hit box, or null if nothing was hit.</returns>
	/// <param name="origin">Origin.</param>
	/// <param name="direction">Direction.</param>
	/// <param name="distance">Distance.</param>
	/// <param name="mask">Layer mask.</param>
	/// <param name="debug">If set to <c>true</c> debug.</param>
	/// <param name="color">Color.</param>
	public static HitBox DrawDebugRay (Vector3 origin, Vector3 direction, float distance, LayerMask mask, bool debug, Color color) {

		HitBox hitBox = null;
		if (debug) {
			Debug.DrawLine(origin, origin + direction * distance, color);
		}

		RaycastHit hit;
		if (Physics.Raycast(origin, direction, out hit, distance, mask)) {
			// Wraps the hit normal, transform, point, distance, tag and layer name.
			hitBox = new HitBox(hit.normal, hit.transform, hit.point, hit.distance, hit.transform.tag, LayerMask.LayerToName(hit.collider.gameObject.layer));
		}
		return hitBox;
	}

	/// <summary>
	/// 伤害 = 攻击力 - 防御力*8
	/// </summary>
	public static int GetRealAttack(int attack, int def) {
		// Defense counts eight times, and damage is never below one, so attack 50 against defense
		// 10 still deals 1.
		int realAtk = attack - def * 8;
		if (realAtk <= 0) {
			realAtk = 1;	
		}
		return realAtk;
	}

	/// <summary>
	/// 最终命中率 = 原命中率 + 100 - 防守方闪避
	/// </summary>
	public static int GetRealAccuracy(int accuracy, int dodge) {
		// Clamped to 0..100, so accuracy 20 against dodge 30 gives 90.
		int realAccuracy = accuracy + 100 - dodge;
		if (realAccuracy > 100) {
			realAccuracy = 100;
		}
		if (realAccuracy < 0) {
			realAccuracy = 0;
		}
		return realAccuracy;
	}

	/// <summary>
	/// 检查是否达到命中率的判定
	/// </summary>
	/// <returns><c>true</c>, if hit was checked, <c>false</c> otherwise.</returns>
	/// <param name="dodge">Dodge.</param>
	public static bool CheckHit(int dodge) {
		// Draws 1..100 inclusive, so dodge 30 hits 70% of the time, 0 always hits and 100 never
		// hits.
		return (Random.Range(1, 101) > dodge);
	}
}
