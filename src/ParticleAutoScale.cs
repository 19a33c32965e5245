/*
 * Keeps each par object's scale at its starting scale multiplied per axis by this object's local
 * scale, or its parent's when needParentScale is set, every frame; Reset puts the starting scales
 * back.
 */
using UnityEngine;

public class ParticleAutoScale : MonoBehaviour {
	
	public GameObject[] par;
	private Vector3[] parScale;

    public bool needParentScale;

	void Start()
	{
		// Starting scales are captured once here, so Reset before Start does nothing.
		parScale = new Vector3[par.Length];
		
		for(int a = 0;a < par.Length;a++)
		{
		  parScale[a] = par[a].transform.localScale;
		}
	}
	
	void Update()
	{
		if(par.Length != 0)
		{
			for(int a = 0;a < par.Length;a++)
			{
                // Parent scale (2, 2, 2) on a stored (1, 0.5, 1) gives (2, 1, 2).
                if (needParentScale)
                    par[a].transform.localScale = new Vector3(transform.parent.localScale.x * parScale[a].x,
                                                              transform.parent.localScale.y * parScale[a].y,
                                                              transform.parent.localScale.z * parScale[a].z);
                else
                    par[a].transform.localScale = new Vector3(transform.localScale.x * parScale[a].x,
                                                              transform.localScale.y * parScale[a].y,
                                                              transform.localScale.z * parScale[a].z);
            }
		}
	}
	
	public void Reset()
	{
		if(parScale != null)
		{
			for(int a = 0;a < par.Length;a++)
			{
                    par[a].transform.localScale = parScale[a];
			}
		}
	}	
}
