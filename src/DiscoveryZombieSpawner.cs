/*
 * Spawner whose wave timer starts only when its plot reveals it.
 */
using UnityEngine;

public class DiscoveryZombieSpawner : ZombieSpawner
{	
	public override void Reveal()
	{
		base.Reveal();
		ActivateSpawning();
	}
}
