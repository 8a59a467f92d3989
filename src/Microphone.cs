/*
 * Trails the player each frame, 3 units up and 3 toward negative z.
 */
using UnityEngine;

public class Microphone : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		
		if(Level.Player() != null) {
			
			transform.position = Level.Player().transform.position + new Vector3(0, 3, -3);
		}
	}
}
