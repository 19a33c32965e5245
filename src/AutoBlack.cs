using UnityEngine;

/// <summary>
/// Darkens the material colour toward clear at speed per second.
/// </summary>
public class AutoBlack : MonoBehaviour {
	public float speed;
	
	private MeshRenderer myauto;
	private Color col;
	private Color startCol;
	
	void OnEnable()
	{
		if (!myauto)
		{
			myauto = GetComponent<MeshRenderer>(); 
        
			col = GetComponent<MeshRenderer>().material.color;
        
			GetComponent<MeshRenderer>().material.color = col;
			startCol = col;
		}
		// A reused object fades again from its first colour.
		col = startCol;
	}
	
	void Update ()
	{
        GetComponent<MeshRenderer>().material.color = col;

        // Fades while any channel is above zero; one that passes below zero is drawn as zero, and
        // once none is left the colour snaps to clear.
        if (col.r > 0 || col.g > 0 || col.b > 0 || col.a > 0)
        {
			col = new Color(col.r - speed * Time.deltaTime, col.g - speed * Time.deltaTime, col.b - speed * Time.deltaTime, col.a - speed * Time.deltaTime);
		}
		else
		{
			col = Color.clear;
		}
	}
}
