using UnityEngine;

public class ShambleTowardsPlayerController : PathingCharacterController
{
	// Use this for initialization
	public override void Start()
	{
		base.Start();
		maxSearchDepth = 10;
	}

	// Should we get a new target?
	protected override bool NewTargetCondition()
	{
		// Needs the player because GetNewTarget reads TastiestTarget.
		return !pathing && Level.Player() != null; // if we aren't busy, we want a new target!
	}

	// Head for the player...
	public override void GetNewTarget()
	{
		SetPathTarget(Level.TastiestTarget().transform.position);
	}
}
