/*
 * Moves a zombie toward the tastiest target in hops. Whenever no hop is running and a player
 * exists, SetPathTarget picks a landing plot about averageJumpLength away, and UpdateController
 * arcs the transform there over jumpTime seconds. The Zombie is harmless mid-hop and dangerous
 * otherwise, and landing hands control to Zombie.AttackOrIdle.
 */
using UnityEngine;

public class HoppingController : CharacterControllerBase
{
	Vector3 currentStartPos;
	Vector3 currentTargetPos;
	float startTime;

	public float jumpTime = 1;
	public float jumpHeight = 1.5f;
	public float averageJumpLength = 2.5f;
	public float randomOffset = 1;

	// Should we get a new target?
	bool NewTargetCondition()
	{
		return !pathing && Level.Player() != null;
	}

	// Get a new target...
	public override void GetNewTarget()
	{
		SetPathTarget(Level.TastiestTarget().transform.position);
	}

	public void Update()
	{
		Zombie z = GetComponent<Zombie>();
	
		if (z.characterState == Character.CharacterState.Traveling)
		{
			z.dangerous = false;
		}
		else
		{
			z.dangerous = true;
		}

		if (NewTargetCondition())
		{
			GetNewTarget();
		}
		
		UpdateController(z);
	}

	// Target is assumed to be on the navigable grid
	void SetPathTarget(Vector3 target)
	{
		GroundRules rules = GetComponent<GroundRules>();

		// Example: a target 10 units east gives (2.5,0,0), and the random offset of up to
		// randomOffset then lands the hop roughly 1.5 to 3.5 units east.
		Vector3 rawDelta = target - transform.position;
		rawDelta.Normalize();
		rawDelta *= averageJumpLength;

		Vector2 deviation = Random.insideUnitCircle * randomOffset;

		rawDelta += new Vector3(deviation.x, 0f, deviation.y);

		Plot plot = Level.Field().NearestPlot(rawDelta + transform.position);
		// On failure pathing stays false, so the next Update retries with a fresh random offset.
		if (plot == null || !(plot.Traversible(rules)))
		{
			Debug.Log("Stuck! Bail me out!");
			return;
		}

		currentStartPos = transform.position;
		currentTargetPos = plot.transform.position;

		startTime = Time.time;
		pathing = true;
	}

	// Move over time according to our speed...
	// parent the object
	void UpdateController(Zombie myZombie)
	{
		// if turned off, push start back by delta time
		if (character.characterState != Character.CharacterState.Traveling)
		{
			// Moving startTime forward freezes t while the zombie is not Traveling, so the hop
			// resumes where it paused.
			startTime += Time.deltaTime;
			return;
		}

		if (pathing)
		{
			float t = (Time.time - startTime) / jumpTime;
			if (t < 1.0f)
			{
				Vector3 destination = Serp(currentStartPos, currentTargetPos, t);
				// At t = 0.5 with jumpHeight 1.5 the y is 1.5, set absolutely rather than added to
				// the start height.
				destination.y *= jumpHeight;

				transform.position = destination;
			}
			else
			{
				transform.position = currentTargetPos;
				pathing = false;

				myZombie.AttackOrIdle();
			}
		}
	}

	Vector3 Serp(Vector3 start, Vector3 end, float t)
	{
		float x = Mathf.Lerp(start.x, end.x, t);
		float z = Mathf.Lerp(start.z, end.z, t);

		float y = Mathf.Sin(t * Mathf.PI);

		return new Vector3(x, y, z);
	}
}
