/*
 * Ground feature that spawns zombies in timed waves once a subclass calls ActivateSpawning. After
 * firstZombieWaveDelay a wave begins, spawning its waveSizes entry one zombie per spawnDelay, then
 * waits subsequentZombieWaveDelay before the next wave. Activation ends after the last wave. Each
 * spawn picks uniformly among the selected zombie set within maxDifficulty and marks the nearest
 * plot with a spawn hole.
 */
using UnityEngine;
using System.Collections.Generic;

abstract public class ZombieSpawner : GroundComponent
{

	public float firstZombieWaveDelay;
	public float subsequentZombieWaveDelay;
	public int[] waveSizes;
	public float spawnDelay;
	
	public Zombie[] allZombies;
	public Zombie[] mushroomsOnly;
	public Zombie[] rabbitsOnTop;
	
	List<Zombie> sortedZombiesToSpawn;
	
	float countdown;
	int currentWave;
	int waveRemaining;
	bool activated = false;
	bool spawning = false;
	
	protected float maxDifficulty = 10;
	
	public override void Start()
	{
		base.Start();
		countdown = firstZombieWaveDelay;
		currentWave = 0;
		waveRemaining = 0;
		// zombieSet 1 and 2 choose the alternative lists; any other value uses allZombies.
		if(GameSettings.l.zombieSet == 1)
		{
			sortedZombiesToSpawn = new List<Zombie>(mushroomsOnly);
		}
		else if(GameSettings.l.zombieSet == 2)
		{
			sortedZombiesToSpawn = new List<Zombie>(rabbitsOnTop);
		}
		else
		{
			sortedZombiesToSpawn = new List<Zombie>(allZombies);
		}
	}
	
	void Update()
	{
		if(!activated) return;
		countdown -= Time.deltaTime;
		if(!spawning)
		{
			if(countdown < 0)
			{
				spawning = true;
				int waveSizeIndex = Mathf.Min(currentWave, waveSizes.Length - 1);
				waveRemaining = waveSizes[waveSizeIndex];
				countdown = spawnDelay;
			}
		}
		else
		{
			// With waveSizes {3} and spawnDelay 1, zombies appear about 1, 2 and 3 seconds into
			// the wave; a wave size of 0 ends the wave on the same frame.
			if(countdown < 0)
			{
				SpawnZombie();
				waveRemaining--;
				countdown = spawnDelay;
			}
			if(waveRemaining == 0)
			{
				spawning = false;
				countdown = subsequentZombieWaveDelay;
				currentWave ++;
				if(currentWave >= waveSizes.Length)
				{
					activated = false;
				}
			}
		}
	}
	
	protected void ActivateSpawning()
	{
		activated = true;
	}
	
	protected void SpawnZombie()
	{
		if(sortedZombiesToSpawn == null)
			return;
		// If no zombie qualifies, nothing spawns and the statistic is left unchanged.
		List<Zombie> zombiesWithThisDifficulty = sortedZombiesToSpawn.FindAll(delegate(Zombie z){
				return z.difficultyMultiplier <= maxDifficulty;});
		if(zombiesWithThisDifficulty.Count == 0) return;
		
		int index = Random.Range(0, zombiesWithThisDifficulty.Count);
		Zombie toSpawn = zombiesWithThisDifficulty[index];
		Instantiate(toSpawn, transform.position, Quaternion.identity);
		Level.Field().NearestPlot(transform.position).SpawnHole();
		
		Statistics.Increment(IntStat.zombiesSpawned);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}
}
