/*
 * Runs coroutines for code that is not a MonoBehaviour, on one shared host object that is created
 * on first use and kept across scene loads.
 */
using UnityEngine;
using System.Collections;

public class LogRequestBackgrounder : MonoBehaviour {

	private static LogRequestBackgrounder instance;

	private void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public static void Background(IEnumerator routine) {
		if(instance == null) {
			GameObject go = new GameObject("LogRequestBackgrounder");
			instance = (LogRequestBackgrounder)go.AddComponent(typeof(LogRequestBackgrounder));
		}
		instance.StartCoroutine(routine);
	}
}
