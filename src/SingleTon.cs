/*
 * Instance finds the scene's T on each read, or makes an object named after T holding one.
 */
using UnityEngine;

public class SingleTon<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance {
		get {
			T instance = FindObjectOfType<T> ();
			if (instance == null) {
				instance = new GameObject (typeof(T).Name).AddComponent<T> ();
			}
			return instance;
		}
	}
}
