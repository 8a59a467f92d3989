/*
 * Plays an optional one-shot clip where the object starts, then destroys the object on the first
 * frame it has no children.
 */
using UnityEngine;

public class MetaEffect : MonoBehaviour {

	public AudioClip oneshot;
	
	void Start () 
	{
		if(oneshot != null) {
			AudioSource.PlayClipAtPoint(oneshot, this.transform.position);
		}
	}
	
	void Update () 
	{
		int counter = 0;
		foreach(Transform t in transform) {
			if(t != null) {
				counter++;
			}
		}
		if(counter == 0) {
			Destroy(this.gameObject);
		}
	}
}
