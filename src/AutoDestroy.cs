/*
 * Schedules destruction of this object delayTime seconds after it is enabled.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	
	public float delayTime;
	
	
	
	void OnEnable ()
	{
		Destroy(gameObject,delayTime);
	}

}
