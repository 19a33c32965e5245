/*
 * Deactivates show delay seconds after each enable; disabling this component or its object first
 * cancels the pending deactivation.
 */
using System.Collections;
using UnityEngine;

public class AutoDeactive : MonoBehaviour {
	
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
     
    }
}
