/*
 * After delay seconds from each enable, activates hide and disables this component; disabling
 * first cancels the pending wait.
 */
using System.Collections;
using UnityEngine;

public class AutoActive_enabled : MonoBehaviour {
	
	public GameObject hide;
    public float delay = 1f;
	
	
	void OnEnable()
	{
		StartCoroutine(Hide());
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}
	IEnumerator Hide()
    {
        yield return new WaitForSeconds(delay);
            hide.SetActive(true);
            this.enabled = false;
    }
}
