/*
 * Keeps its whole game object alive across scene loads, starting in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoadObject : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
