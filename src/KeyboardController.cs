/*
 * Moves the object with W, A, S and D at moveSpeed units per second along its own x and z axes:
 * Translate works in local space, and held keys add up to diagonal movement.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour {

	public float moveSpeed;

	void Start () {
	}
	
	void Update () {
		HandleInput();
	}

	private void HandleInput()
	{
		if (Input.GetKey(KeyCode.W)) {
			transform.Translate(new Vector3(0, 0, moveSpeed*Time.deltaTime));
		}
		if (Input.GetKey(KeyCode.A)) {
			transform.Translate(new Vector3(-moveSpeed*Time.deltaTime, 0, 0));
		}
		if (Input.GetKey(KeyCode.S)) {
			transform.Translate(new Vector3(0, 0, -moveSpeed*Time.deltaTime));
		}
		if (Input.GetKey(KeyCode.D)) {
			transform.Translate(new Vector3(moveSpeed*Time.deltaTime, 0, 0));
		}
	}
}
