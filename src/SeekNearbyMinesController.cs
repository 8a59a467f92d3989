using UnityEngine;

public class SeekNearbyMinesController : PathingCharacterController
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
		return !pathing; // if we aren't busy, we want a new target!
	}

	// Find the closest mine
	public override void GetNewTarget()
	{
		Mine[] mines = (Mine[])FindObjectsOfType(typeof(Mine));
		// 1e9 stands in for infinity. With no mines present, the target stays Vector3.zero.
		float minDistanceSq = 1e9f;

		Vector3 closestMine = Vector3.zero;

		foreach (Mine mine in mines)
		{
			Vector3 delta = mine.transform.position - transform.position;
			float distanceSq = delta.sqrMagnitude;
			if (distanceSq < minDistanceSq)
			{
				minDistanceSq = distanceSq;

				closestMine = mine.transform.position;
			}
		}

		SetPathTarget(closestMine);
	}
}
