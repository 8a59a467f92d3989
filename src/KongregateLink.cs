/*
 * Keeps one persistent instance across scene loads, found by name; any later copy destroys itself.
 */
using UnityEngine;

public class KongregateLink : MonoBehaviour {
	public bool connected;

	void Awake () {
		// Renamed first so that Find cannot return this object itself.
		name = "KongregateLinkWannabe";
		if ( GameObject.Find( "TheKongregateLink" ) != null ) {
			Destroy( gameObject );
			Debug.Log( "Already found a Kong Link, bailing!" );
		}
		else {
			name = "TheKongregateLink";
			Debug.Log( "The original Kong Link, yo!" );
			DontDestroyOnLoad( gameObject );
			connected = Kongregate.isConnected;
		}
	}
}
