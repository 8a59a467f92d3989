using UnityEngine;

/**
 * A sprite whose 'hitbox' is a small conic volume
 * in front of the player, killing zombies caught in it.
 */
public class ShotgunBlast : MonoBehaviour
{
	// Should stay around for a little bit
	int ticks;
	int zombiesKilled;
	
	// Audio
	public AudioClip shotgunSound;
	
	void Start()
	{
		if(shotgunSound != null)
			AudioSource.PlayClipAtPoint( shotgunSound, Level.Player().transform.position);
	}
	/**
	 * Remove the shotgun blast, regardless of whether it hit or not.
	 */
	void FixedUpdate()
	{
		++ticks;
		// The blast lives six physics steps so overlapping zombies get their trigger events, then
		// records this shot's kill count.
		if(ticks > 5)
		{
			Statistics.Max(IntStat.mostZombiesKilledWithOneShotgun, zombiesKilled);
			Destroy(gameObject);
		}
	}
	
	/**
	 * Kills any zombie that collides with the blast volume.
	 */
	void OnTriggerEnter(Collider other)
	{
		Zombie zombie = other.GetComponent<Zombie>();
		if (zombie != null)
		{
			Statistics.Increment(IntStat.zombiesKilledWithShotgun);
			zombiesKilled++;
			// The kill is attributed from the player's transform rather than the blast's.
			zombie.Kill(Level.Player().transform);
		}
	}
}
