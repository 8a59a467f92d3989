using UnityEngine;

/**
 * Repels all zombies within a certain range of the player.
 */
public class RepulsorPowerup : Powerup
{
	/**
	 * Start
	 */
	public override void Start()
	{
		base.Start();
	}
	
	/**
	 * Run through the normal update cycle.
	 */
	protected override void Update ()
	{
		base.Update();
	}
	
	/**
	 * If the player steps to this location, the powerup is removed.
	 */
	public override void StepOn(Character character, Plot parent)
	{
		if(character.GetComponent<Player>()!= null)
		{
			// Only the player consumes it; unlike other pickups, no inventory count changes here.
			parent.SetSurfaceComponent(null,false);
		}
		
		// Base handling runs for every character, whether or not the pickup happened.
		base.StepOn(character,parent);
	}
}
