/*
 * Spawner whose wave timer starts as soon as it starts.
 */
using UnityEngine;

public class ImmediateZombieSpawner : ZombieSpawner
{	
	public override void Start()
	{
		base.Start();
		ActivateSpawning();
	}
}
