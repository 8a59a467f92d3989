/*
 * Pathing controller steered only by clicks: SetTarget sets the path goal and plays the click
 * sound there, and it never chooses targets itself.
 */
using UnityEngine;

public class MouseController : PathingCharacterController {

	public AudioClip clickSound;
	
	override public void Start () {
		base.Start();
		maxSearchDepth = 1000;
	}

	public void SetTarget(Vector3 target) {
		SetPathTarget(target);
		AudioSource.PlayClipAtPoint(clickSound, target);
	}
	
	override protected bool NewTargetCondition() {
		return false; //Mouse doesn't regen targets
	}
	
	override public void GetNewTarget() {
	}
}
