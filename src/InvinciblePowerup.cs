using UnityEngine;

/**
 * Makes the player invincible for a certain amount of time.
 */
public class InvinciblePowerup : Powerup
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
	 * If the player steps to this location, they adjust their powerups accordingly.
	 */
	public override void StepOn(Character character, Plot parent)
	{
		if(character.GetComponent<Player>()!= null)
		{
			// Only the player collects it; the plot is cleared so it cannot be picked up twice.
			Level.GetInventory().AdjustCount(Inventory.Item.Invincible, 1);
			parent.SetSurfaceComponent(null,false);
		}
		
		// Base handling runs for every character, whether or not the pickup happened.
		base.StepOn(character,parent);
	}
}
