using UnityEngine;

/// <summary>
/// Darkens the material colour toward clear at speed per second.
/// </summary>
public class AutoBlack : MonoBehaviour {
	public float speed;
	
	private MeshRenderer myauto;
	private Color col;
	
	void OnEnable()
	{
		if (!myauto)
		{
			myauto = GetComponent<MeshRenderer>(); 
        
			col = GetComponent<MeshRenderer>().material.color;
        
			GetComponent<MeshRenderer>().material.color = col;
		}
	}
	
	void Update ()
	{
        GetComponent<MeshRenderer>().material.color = col;

        // Exact zero checks rarely pass, so a channel usually goes slightly negative before the
        // colour snaps to clear.
        if (col.r != 0 && col.g != 0 && col.b != 0 && col.a != 0)
        {
			col = new Color(col.r - speed * Time.deltaTime, col.g - speed * Time.deltaTime, col.b - speed * Time.deltaTime, col.a - speed * Time.deltaTime);
		}
		else
		{
			col = Color.clear;
		}
	}
}
