using UnityEngine;

public class WanderController : PathingCharacterController
{
	public float randomOffsetFromPlayer = 8;

	// Use this for initialization
	public override void Start()
	{
		base.Start();
		maxSearchDepth = 30;
	}

	// Should we get a new target?
	protected override bool NewTargetCondition()
	{
		return !pathing && Level.Player() != null; // if we aren't busy, we want a new target!
	}

	// Head for the player...
	public override void GetNewTarget()
	{
		Vector3 target = Level.TastiestTarget().transform.position;

		// The target is a random point up to randomOffsetFromPlayer from the target, 8 units by
		// default.
		Vector2 deviation = Random.insideUnitCircle * randomOffsetFromPlayer;

		target += new Vector3(deviation.x, 0f, deviation.y);

		SetPathTarget(target);
	}
}
