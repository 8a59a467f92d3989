using UnityEngine;

/**
 * Clears all zombies within a certain range of the player.
 *
 */
public class Invincible : ModelBehavior
{
	/// <summary>
	/// Not read by this class; the kill area is whatever trigger collider is attached.
	/// </summary>
	public float maxDistance = 3.0f;	// How big is the hit radius? in story units

	/**
	 * Start.
	 */
	public override void Start()
	{
		base.Start();
	}
	
	void Update ()
	{
	}
	
	/**
	 * Kill any zombies within the sphere's bounding circle.
	 */
	void OnTriggerStay(Collider other)
	{
		Zombie zombie = other.GetComponent<Zombie>();
		if (zombie != null)
		{
			// Runs every physics step while the zombie overlaps, so Kill may be called more than
			// once on the same zombie.
			zombie.Kill(transform);
		}
	}
}
