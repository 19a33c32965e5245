/*
 * Fades the mesh's _TintColor alpha from 1 toward 0 at speed units per second, restarting at 1 on
 * each enable, while keeping the colour's current RGB.
 */
using UnityEngine;

public class AlphatoZero1 : MonoBehaviour {
    
    private MeshRenderer render;
    public float alpha = 1;
    [Range(0, 5)]
    public float speed = 1;
    
    void Awake()
    {
        render = GetComponent<MeshRenderer>();
    }
    // Use this for initialization
    void OnEnable () 
    {
        alpha = 1;
        render.material.SetColor("_TintColor", new Color(render.material.GetColor("_TintColor").r, render.material.GetColor("_TintColor").g, render.material.GetColor("_TintColor").b, alpha ));
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Steps stop once alpha reaches zero or below; the last step can leave it slightly
        // negative.
        if (alpha > 0)
        {
            alpha -= Time.deltaTime * speed; 
           
        }
        ChangeWolegeca();
    }
    
    private void ChangeWolegeca()
    {
        render.material.SetColor("_TintColor", new Color(render.material.GetColor("_TintColor").r, render.material.GetColor("_TintColor").g, render.material.GetColor("_TintColor").b, alpha ));
    }
}
