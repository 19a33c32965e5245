/*
 * Despawns this object to the UI pool lifeTime seconds after each enable; disabling first cancels
 * the pending despawn.
 */
using System.Collections;
using UnityEngine;

public class AutoReleaseUI : MonoBehaviour {
	
	public float lifeTime = 2f;


	void OnEnable(){
		StartCoroutine(AutoRelease());
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator AutoRelease()
	{
		yield return new WaitForSeconds(lifeTime);
			UIManager.uiPool.Despawn(transform);
	}
}
