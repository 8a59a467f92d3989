/*
 * A short-lived blast that damages any Player entering its trigger and destroys itself on the
 * sixth fixed step.
 */
using UnityEngine;

public class ZombieBlast : MonoBehaviour
{
	int ticks = 0;

	void FixedUpdate()
	{
		++ticks;

		if (ticks > 5)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null)
		{
			player.DealDamage(transform);
		}
	}
}
