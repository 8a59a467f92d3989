/*
 * Spawner driven by outside calls: Awake sets up one wave of a single zombie with no delays, and
 * Activate spawns one zombie immediately, then holds the den off for four seconds.
 */
using UnityEngine;

public class ZombieDen : ZombieSpawner
{
	float nextZombieSpawnTime;
	float minSpawnDelay = 4;
	float MAXLEADING = 4;
	float MINDISTANCESQ = 4;
	
	public override void Awake()
	{
		base.Awake();
		firstZombieWaveDelay = 0;
		subsequentZombieWaveDelay = 0;
		waveSizes = new int[]{1};
		spawnDelay = 0;
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Returns -1 while cooling down, when more than 4 units ahead of the player in z, or within 2
	/// units of the player. Otherwise it returns 1/sqrDistance, so nearer dens score higher: 0.01
	/// at 10 units.
	/// </summary>
	public float SpawnScore()
	{
		if(Time.time < nextZombieSpawnTime)
			return -1;
		if(transform.position.z > Level.Player().transform.position.z + MAXLEADING)
			return -1;
		
		float sqrDistanceToPlayer = (transform.position - Level.Player().transform.position).sqrMagnitude;
		if(sqrDistanceToPlayer < MINDISTANCESQ)
			return -1;
		
		return 1 / sqrDistanceToPlayer;
	}
	
	public void Activate(float maxDifficulty)
	{
		nextZombieSpawnTime = Time.time + minSpawnDelay;
		this.maxDifficulty = maxDifficulty;
		SpawnZombie();
	}
}
