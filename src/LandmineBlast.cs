using UnityEngine;

/**
 * A trigger with a special rigidbody
 * that moids outwards when triggered.
 * Triggets only once.
 */
public class LandmineBlast : MonoBehaviour
{
	int ticks;
	int zombiesKilled;
	
	/**
	 * Remove the mine, regardless of whether it hit or not.
	 */
	void FixedUpdate()
	{
		++ticks;
		// The blast lives six physics steps so overlapping zombies get their trigger events, then
		// records this bomb's kill count.
		if(ticks > 5)
		{
			Statistics.Max(IntStat.mostZombiesKilledWithOneBomb, zombiesKilled);
			Destroy(gameObject);
		}
	}
	
	/**
	 * Blow up a zombie if one is caught in the blast.
	 */
	void OnTriggerEnter(Collider other)
	{
		Zombie zombie = other.GetComponent<Zombie>();
		if (zombie != null)
		{
			// zombiesKilled counts only this blast, feeding the most-kills-with-one-bomb record on
			// destruction.
			Statistics.Increment(IntStat.zombiesKilledWithBombs);
			zombiesKilled++;
			zombie.Kill(transform);
		}
	}
}
