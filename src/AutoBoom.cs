/*
 * Raises the material's _Power from its start value by 1/Speed per second, writing it back, until
 * it reaches 8.
 */
using UnityEngine;

public class AutoBoom : MonoBehaviour {
	
	public float Power;
	
	private MeshRenderer mr;
	
	public float Speed ;
	
	void Start()
	{
	  mr = GetComponent<MeshRenderer>();
	  
	  Power = mr.material.GetFloat("_Power");
	}
	
	void Update ()
	{
			if(Power < 8)
		{
			Power += Time.deltaTime/Speed;
			
			mr.material.SetFloat("_Power",Power);
		}
	}
}
