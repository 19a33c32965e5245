/*
 * For half a second after each enable, oscillates the Light's intensity with period speed seconds,
 * then holds zero.
 */
using UnityEngine;

public class AutoLight : MonoBehaviour {

    public float IntensityMAX = 8;
    public float IntensityMIN;
    public float speed;
    private float time = 0.5f;

    private float startTime;

	private Light autoLight;

    private void OnEnable()
    {
		if(!autoLight)
		{
		autoLight = GetComponent<Light>();
		}
		
        autoLight.intensity = 8;
        startTime = Time.time;
    }

    private void Update()
    {
        if (Time.time - startTime <= time)
        {
            // (1 + sin) / 2 spans 0 to 1, so intensity spans IntensityMIN to IntensityMAX; phase
            // follows global time.
            autoLight.intensity = IntensityMIN + (1 + Mathf.Sin(Time.time / speed * Mathf.PI * 2)) * 0.5f * (IntensityMAX - IntensityMIN);
        }
        else
        {
            autoLight.intensity = 0;
        }
        
    }
}
