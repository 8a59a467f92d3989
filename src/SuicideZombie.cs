/*
 * Attacking makes this zombie kill itself, and every death spawns a blastPrefab at its position
 * first.
 */
using UnityEngine;

public class SuicideZombie : Zombie
{
	public ZombieBlast blastPrefab;
    
	public override void StartAttack()
	{
		Kill(this.transform);
	}

	public override void Kill(Transform killerLocation)
	{
		Instantiate(blastPrefab, transform.position, Quaternion.identity);

		base.Kill(killerLocation);
	}
}
