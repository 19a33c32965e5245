using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the local position once, after Delay, with decreasing strength.
/// </summary>
public class autoshake : MonoBehaviour {
		
	public float Delay;
	public float PowerX;
	public float PowerY;
	public float DurTime;
    private float RangeX;
	private float RangeY;
	private float atime;
	private bool t = true;
	
	void Start()
	{
		atime = Time.time;
	}
	
	
	void Update ()
	{
		if(t)
		{				
			StartCoroutine(shake());
			t=false;
		}
	}
	
	IEnumerator shake()
	{
		 yield return new WaitForSeconds(Delay);
         // Runs DurTime times 10 steps a tenth of a second apart, so it lasts DurTime; strength
         // falls from the end of Delay.
         atime = Time.time;
         for (int i = 0; i < Mathf.Round(DurTime * 10f); i++)
         {
             RangeX = (Random.Range(PowerX / -2f, PowerX / 2f) * (DurTime - (Time.time - atime)));
             RangeY = (Random.Range(PowerY / -2f, PowerY / 2f) * (DurTime - (Time.time - atime)));
             transform.localPosition = new Vector3(RangeX, RangeY, 0f);
             yield return new WaitForSeconds(0.1f);
         }
         // Assumes the resting local position is zero.
         transform.localPosition = Vector3.zero;
	}
}
