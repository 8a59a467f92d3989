/*
 * Paces a character back and forth along a horizontal run of traversable plots. Start steps
 * through the field one unit at a time in +x and -x from the nearest plot to find the end plot
 * each way, and each time a leg ends GetNewTarget flips direction. Movement runs at speed units
 * per second and pauses while not Traveling.
 */
using UnityEngine;

public class LineController : CharacterControllerBase
{
	Plot leftPlot;
	Plot rightPlot;
	bool headingLeft;

	public float speed = 1;

	public override void Start()
	{
		base.Start();

		Plot plot = Level.Field().NearestPlot(transform.position);
		
		GroundRules rules = GetComponent<GroundRules>();

		// rightPlot keeps the last plot that passed the check, so it ends as the final traversable
		// plot before the first blocked one.
		while (plot.Traversible(rules))
		{
			rightPlot = plot;
			plot = Level.Field().NearestPlot(plot.transform.position + new Vector3(1,0,0));
		}

		plot = Level.Field().NearestPlot(transform.position);
		while (plot.Traversible(rules))
		{
			leftPlot = plot;
			plot = Level.Field().NearestPlot(plot.transform.position - new Vector3(1, 0, 0));
		}

		headingLeft = Random.value < 0.5;
	}

	// Should we get a new target?
	bool NewTargetCondition()
	{
		return !pathing;
	}

	// Get a new target...
	public override void GetNewTarget()
	{
		headingLeft = !headingLeft;
		pathing = true;
	}

	public void Update()
	{
		if (NewTargetCondition())
		{
			GetNewTarget();
		}
		
		UpdateController();
	}

	// Move over time according to our speed...
	// parent the object
	void UpdateController()
	{
		if (character.characterState != Character.CharacterState.Traveling)
		{
			return;
		}

		if (pathing)
		{
			Vector3 delta;
			if (headingLeft)
				delta = leftPlot.transform.position - transform.position;
			else
				delta = rightPlot.transform.position - transform.position;

			float distance = delta.magnitude;

			Vector3 vector = delta.normalized * speed * Time.deltaTime;

			if (distance < 0.01f)
			{
				pathing = false;
			}
			// overshoot protection - just snap this frame
			else if (vector.magnitude < distance)
			{
				transform.Translate(vector);
			}
			else
			{
				transform.Translate(delta);
			}
		}
	}
}
