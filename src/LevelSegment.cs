/*
 * Holds the tuning values for one stretch of generated level: path width range, zombie, mine and
 * powerup density modifiers, zombie difficulty, its kind, and a number of zombies spawned at once.
 */
using UnityEngine;

public class LevelSegment
{
	
	#region Public Fields
	
	
	public int length;
	public float minPathWidthModifier, maxPathWidthModifier;
	public float zombieDensityModifier;
	public float maxZombieDifficulty;
	public float mineDensityModifier;
	public float powerupDensityModifier;
	public Kind kind;
	
	public int instantZombies;
	public bool instantZombiesSpawned;
	
	public LevelSegment(int length, int minPathWidth, int maxPathWidth, float zombieDensity, float zombieDifficulty, float mineDensity, float powerupDensity, Kind kind, int instantZombies)
	{
		// An Instant segment always gets length zero, whatever length is passed.
		this.length					= (kind == Kind.Instant) ? 0 : length;
		this.minPathWidthModifier	 		= minPathWidth;
		this.maxPathWidthModifier	 		= maxPathWidth;
		this.zombieDensityModifier 	= zombieDensity;
		this.maxZombieDifficulty			= zombieDifficulty;
		this.mineDensityModifier	 		= mineDensity;
		this.powerupDensityModifier	= powerupDensity;
		this.kind 					= kind;
		this.instantZombies 			= instantZombies;
	}
	
	public enum Kind {Gradient, Instant, End};
	
	#endregion
	
}
