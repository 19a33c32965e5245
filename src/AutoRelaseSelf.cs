/*
 * Returns this object to a spawn pool lifeTime seconds after it is enabled, or after
 * StartAutoRelease restarts the timer; disabling disarms it.
 */
using UnityEngine;

public class AutoRelaseSelf : MonoBehaviour {
	
	public float lifeTime = 2f;
	
	private float startTime = 0f;
	
	private bool autoRelase = false;

    private void OnEnable()
	{
		startTime = Time.time;
		autoRelase = true;
	}
	
	private void OnDisable()
	{
		startTime = 0f;
		autoRelase = false;
	}

    public void StartAutoRelease() {
        startTime = Time.time;
        autoRelase = true;
    }
	
	private void AutoRelease()
	{
		startTime = 0f;
		autoRelase = false;

        // Anything the player pool did not spawn is handed to the enemy pool.
        if (UIManager.playerSpawnPool.IsSpawned(transform))
        {
            UIManager.playerSpawnPool.Despawn(transform);
        }
        else
        {
            UIManager.enemySpawnPool.Despawn(transform);
        }
    }
	
	void Update () 
	{
		if(Time.time - startTime >= lifeTime && autoRelase)
		{
			AutoRelease();
		}
	}
}
