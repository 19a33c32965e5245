/*
 * Deactivates show delay seconds after each enable, then disables itself until re-enabled;
 * disabling first cancels the pending step.
 */
using System.Collections;
using UnityEngine;

public class AutoDeactive_enabled : MonoBehaviour {
	
	public GameObject show;
    public float delay = 1f;
	
	
	void OnEnable()
	{
		StartCoroutine(Show());
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}
	IEnumerator Show()
    {
        yield return new WaitForSeconds(delay);
            show.SetActive(false);
            this.enabled = false;
    }
}
