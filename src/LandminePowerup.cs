using UnityEngine;

/**
 * A powerup that gives the player a mine.
 */
public class LandminePowerup : Powerup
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
			// Only the player collects it, gaining one landmine; the plot is cleared so it cannot
			// be taken twice.
			Level.GetInventory().AdjustCount(Inventory.Item.Landmine, 1);
			parent.SetSurfaceComponent(null,false);
		}
		
		// Base handling runs for every character, whether or not the pickup happened.
		base.StepOn(character,parent);
	}
}
