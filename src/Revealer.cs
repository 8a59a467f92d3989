using UnityEngine;
using System.Collections.Generic;

/**
 * Used by remote controlled human players
 * to find zombies while being safe.
 * Any zombies in it's circumference
 * (up to Level.nearbyMax) get exposed after a delay.
 */
public class Revealer : SurfaceComponent
{
	public float maxDistance = 1.5f;	// How big is the repulsion radius? in story units
	public float lifetime = 1.0f;	// How long to warn in seconds?
	// Actual delete time
	float deathTime;
	public AudioClip revealSound;
	/**
	 * Start the growing effect and expose the surrounding plots.
	 */
	public override void Start()
	{
		base.Start();
		
		// Growth in Update runs from zero scale to maxDistance across this lifetime.
		deathTime = Time.time + lifetime;
		
		// Start off small, will get bigger.
		transform.localScale = Vector3.zero;
		AudioSource.PlayClipAtPoint(revealSound, transform.position);
		// Plots are exposed at once on Start; the growing scale is only visual.
		Activate();
	}
	
	void Update ()
	{
		// Fraction of lifetime elapsed; halfway through a 1-second life it is 0.5, giving half the
		// final scale.
		float percentDone = 1-(deathTime-Time.time)/(lifetime);
		transform.localScale = (Vector3.one * maxDistance * percentDone);
		if( percentDone >= 1)
		{
			Destroy(gameObject);
		}
	}
	
	/**
	 * Expose every plot within range, found by a graph search.
	 */
	public void Activate()
	{
		Vector2 gridPos = Level.Field().GlobalToGrid(transform.position);
		List<Plot> toProcess = Level.Field().GetNearbyNodes(gridPos.x,gridPos.y);
		List<Plot> visited = new List<Plot>();
		
		// Breadth-first flood outward from the plots next to the revealer's grid cell.
		while(toProcess.Count > 0)
		{
			Plot node = toProcess[0];
			toProcess.RemoveAt(0);
			// The visited check keeps plots queued by several neighbours from being expanded
			// twice.
			if (visited.Contains(node) == false)
			{
				// Squared distance under 25 keeps plots within 5 units; plots out of range are not
				// expanded, bounding the search.
				if((node.transform.position - transform.position).sqrMagnitude < 25f)
				{
					visited.Add(node);
					toProcess.AddRange(Level.Field().GetNearbyNodes(node.X,node.Y));
				}
			}
		}
		
		// Exposure waits until the search ends so it cannot change the set being walked.
		foreach (Plot node in visited)
			node.Expose();
	}
}
