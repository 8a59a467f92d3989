using UnityEngine;

/**
 * A sprite that attracts zombies in a certain radius.
 */
public class Lure : SurfaceComponent
{
	public AudioClip placeSound;
	
	/**
	 * Register as a zombie target and make all zombies retarget.
	 */
	public override void Start()
	{
		base.Start();
		// Registers before retargeting so every zombie can consider this lure as a target.
		Level.AddZombieTarget(gameObject);
		Level.AllZombiesRetarget();
		AudioSource.PlayClipAtPoint( placeSound, transform.position);
	}
	
	void Update ()
	{
	}
	
	/**
	 * Players step on powerups, zombies kill them.
	 */
	public override void StepOn(Character character, Plot parent)
	{
		// A zombie reaching the lure destroys it; players walking over it leave it alone.
		if(character.GetComponent<Zombie>()!= null)
		{
			Kill();
		}
	}
	
	// Also remove zombie target
	protected override void OnKill()
	{
		// Drops the lure from zombie targets so zombies stop heading for a destroyed object.
		Level.RemoveZombieTarget(gameObject);
	}
	
	/**
	 * Lures only appear on unexplored parts of the map.
	 */
	public override bool UnexploredOnly()
	{
		return true;
	}
	
	/**
	 * Lures count as flags.
	 */
	public override GroundRules.Kind Kind()
	{
		// Reported as a flag kind, so the ground rules handle lures like placed flags.
		return GroundRules.Kind.Flag;
	}
}
