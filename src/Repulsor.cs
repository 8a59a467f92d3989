using UnityEngine;

/**
 * Pushes any within a certain range away from the player
 */
public class Repulsor : ModelBehavior
{
	public float maxDistance = 3.0f;	// How big is the repulsion radius? in story units
	public float lifetime = 1.0f;	// How long to warn in seconds?
	// Actual delete time
	float deathTime;

	/**
	 * Start.
	 */
	public override void Start()
	{
		base.Start();
		deathTime = Time.time + lifetime;
		// Scale is the diameter, so a radius of 3 gives a 6-unit-wide trigger volume.
		transform.localScale = new Vector3(maxDistance*2,maxDistance*2,maxDistance*2);
	}
	
	void Update ()
	{
		// The repulsor lasts lifetime seconds, one by default, then removes itself.
		if (Time.time > deathTime)
		{
			Destroy(gameObject);
		}
	}
	
	/**
	 * Change any zombie's target.
	 */
	void OnTriggerEnter(Collider other)
	{
		Zombie zombie = other.GetComponent<Zombie>();
		if (zombie != null)
		{
			// Zombies only pick a new target on entering; zombies staying inside get no further
			// push.
			zombie.GetComponent<CharacterControllerBase>().GetNewTarget();
		}
	}
}
