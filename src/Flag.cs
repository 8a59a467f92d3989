using UnityEngine;

/**
 * A SurfaceComponent that indicates the player has found a plot with a mine.
 */
public class Flag : SurfaceComponent
{
	// Audio
	public AudioClip placeSound;
	public AudioClip removeSound;

	/**
	 * Get the model up and running.
	 */
	public override void Start()
	{
		base.Start();
	}
	
	/**
	 * Cause a flag to appear on the map.
	 */
	public void OnEnable()
	{
		// Play audio.
		if (placeSound != null)
			AudioSource.PlayClipAtPoint( placeSound, transform.position );
		
		// Having a constant update call for this is probably overkill.
		Level.AllFlags().Add(this);
	}
	
	/**
	 * Remove the flag from the map.
	 */
	public void OnDisable()
	{
		// Pairs with the add in OnEnable, so a disabled flag never lingers in the level's flag
		// list that lure targeting searches.
		Level.AllFlags().Remove(this);
	}
	
	void Update ()
	{
	}
	
	/**
	 * Flags only appear on unexplored parts of the map.
	 */
	public override bool UnexploredOnly()
	{
		// Returning true restricts placement to plots the player has not yet explored.
		return true;
	}
	
	/**
	 * What type of surface component are we?
	 */
	public override GroundRules.Kind Kind()
	{
		// Reported as a flag kind so the ground rules treat it like any other flag.
		return GroundRules.Kind.Flag;
	}
}
