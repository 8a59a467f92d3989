using UnityEngine;

public class ShambleTowardsNearbyPlayerController : PathingCharacterController
{
	bool foundPlayer = false;
	/// <summary>
	/// The activation distance is kept squared so it can be compared with sqrMagnitude without a
	/// square root.
	/// </summary>
	float actDistSq;

	public float activateDistance = 3;

	// Use this for initialization
	public override void Start()
	{
		base.Start();
		maxSearchDepth = 10;
		actDistSq = activateDistance * activateDistance;
	}

	public override void Update()
	{
		base.Update();

		// Once the player has been seen, the chase never turns off.
		if (foundPlayer)
		{
			return;
		}

		// Check for mr. player...
		if (Level.Player() != null)
		{
			Vector3 delta = Level.Player().transform.position - transform.position;
			if (delta.sqrMagnitude < actDistSq)
			{
				foundPlayer = true;
			}
		}
	}

	// Should we get a new target?
	protected override bool NewTargetCondition()
	{
		return foundPlayer && !pathing && Level.Player() != null; // if we have found the player and aren't busy, we want a new target!
	}

	// Head for the player...
	public override void GetNewTarget()
	{
		SetPathTarget(Level.TastiestTarget().transform.position);
	}
}
