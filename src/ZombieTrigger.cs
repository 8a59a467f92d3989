/*
 * Ground feature that spawns rear zombies the first time it is revealed.
 */
using UnityEngine;

public class ZombieTrigger : GroundComponent
{

	bool triggered = false;
	
	public override void Reveal()
	{
		base.Reveal();
		if(!triggered)
			Level.Field().SpawnRearZombies(this);
		triggered = true;
	}
}
