/*
 * Repeatedly restarts a group of effects: Start gathers every UITweener, AutoActive_enabled and
 * AutoDeactive_enabled on the obj objects, and each cycle waits Time seconds, rewinds and replays
 * the tweens and re-enables the two auto-toggle components so their OnEnable timers run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestartTween : MonoBehaviour {
	
	public GameObject[] obj;
	/// <summary>
	/// Hides UnityEngine.Time inside this class.
	/// </summary>
	public float Time = 2.0f;
	
	public List<UITweener> Tween = new List<UITweener>();
	public List<AutoActive_enabled> Active = new List<AutoActive_enabled>();
	public List<AutoDeactive_enabled> Deactive = new List<AutoDeactive_enabled>();
	
	private bool t = true;
	
	// Use this for initialization
	void Start () 
	{
		// Found components are appended to whatever the lists already hold from the inspector.
		foreach(var r in obj)
		{
			UITweener[] x = r.GetComponents<UITweener>();
			foreach(var tr in x)
			{
				Tween.Add(tr);
			}
		}
		
		foreach(var s in obj)
		{
			AutoActive_enabled[] b = s.GetComponents<AutoActive_enabled>();
			foreach(var tr in b)
			{
				Active.Add(tr);
			}
		}
		
		foreach(var u in obj)
		{
			AutoDeactive_enabled[] z = u.GetComponents<AutoDeactive_enabled>();
			foreach(var tr in z)
			{
				Deactive.Add(tr);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// t lets only one Restart wait at a time; Restart sets it back when done.
		if(t)
		{
			StartCoroutine(Restart());
            t = false;
        }
    }
	
	IEnumerator Restart()
	{
		 yield return new WaitForSeconds(Time);
         for (int i = 0; i < Tween.Count; i++)
         {
             Tween[i].ResetToBeginning();
             Tween[i].PlayForward();
         }
         for (int i = 0; i < Active.Count; i++)
         {
             Active[i].enabled = true;
         }
         for (int i = 0; i < Deactive.Count; i++)
         {
             Deactive[i].enabled = true;
         }
         t = true;
	}

	// Deactivation stops the waiting coroutine, so the cycle starts again once enabled.
	void OnDisable()
	{
		StopAllCoroutines();
		t = true;
	}
}
