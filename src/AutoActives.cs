/*
 * On each enable, activates Hide's objects in order, one every a seconds, first after a seconds;
 * disabling stops the sequence.
 */
using System.Collections;
using UnityEngine;

public class AutoActives : MonoBehaviour {   
    public GameObject[] Hide;

    public float a = 1f;
		
	void OnEnable()
	{
		StartCoroutine(hide());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	IEnumerator hide()
    {
		for (int i = 0; i < Hide.Length; i++)
        {
			yield return new WaitForSeconds(a);
            Hide[i].SetActive(true);	
		}
    }
}
