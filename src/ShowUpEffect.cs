/*
 * Entry points that show the warning object, start the dirt tween with its AutoDestroy timer, and
 * show the rock.
 */
using UnityEngine;

public class ShowUpEffect : MonoBehaviour {
    public TweenScale dirt;    
	public GameObject suprise;
	public GameObject rock;

	public void Warning()
	{
		suprise.SetActive(true);
	}

	public void ShowupEffect()
	{
		dirt.enabled = true;
		dirt.GetComponent<AutoDestroy>().enabled = true;
	}
	
	public void ShowRock()
    {
        rock.SetActive(true);
    }
}
