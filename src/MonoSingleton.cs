/*
 * Lazily adds the T component to a shared game object, found by name or created, on first access.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	public static T ShareInstance {
		get{
			if (_instance == null) {
				GameObject obj = GameObject.Find("MonoSingleton");
				if (obj == null) {
					obj = new GameObject("MonoSingleton");
				}
				_instance = obj.AddComponent<T>();
			}
			return _instance;
		}
	}
}
