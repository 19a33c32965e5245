/*
 * Keeps the screen awake and clears it to black. After short waits, it creates the enemy and
 * player bullet pool objects, sets the account and loads the UI scene.
 */
using UnityEngine;
using System.Collections;

public class StartUp : MonoBehaviour {

	IEnumerator Start(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GL.Clear(false, true, Color.black);

		yield return new WaitForSeconds (0.25f);
		Instantiate (Resources.Load<GameObject> ("EnemyPool"));
		Instantiate (Resources.Load<GameObject> ("PlayerBulletPool"));
		yield return new WaitForSeconds (0.25f);
		DataRecorder.SetAccount ();
		UnityEngine.SceneManagement.SceneManager.LoadScene("UI");

	}
}
