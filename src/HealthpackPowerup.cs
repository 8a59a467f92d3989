using UnityEngine;

/**
 * A powerup that gives the player an extra health.
 */
public class HealthpackPowerup : Powerup
{
	/**
	 * Start
	 */
	public override void Start()
	{
		base.Start();
		
		// Every healthpack registers with the level on Start, and the matching removal happens
		// only when the player picks it up.
		Level.AddHealthPack();
	}
	
	public override void StepOn(Character character, Plot parent)
	{
		if(character.GetComponent<Player>()!= null)
		{
			// Only the player gains health; zombies stepping here leave the pack in place.
			Level.GetInventory().AdjustCount(Inventory.Item.Health, 1);
			parent.SetSurfaceComponent(null,false);
			Level.RemoveHealthPack();
		}
		
		base.StepOn(character,parent);
	}
}
