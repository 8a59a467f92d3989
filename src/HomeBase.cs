/*
 * Marks an objective. On start it counts the spawn, reveals its plot and the neighbouring ones,
 * adds the objective effect and loops an ambient sound, adding an AudioSource first if none
 * exists. When the player steps on it, it counts the pickup, plays the pickup sound, wins the
 * level and clears itself from the plot.
 */
using UnityEngine;

public class HomeBase : SurfaceComponent
{
    public GenericPlotEffect objectiveEffectPrefab;
	public AudioClip pickupSound;
    public AudioClip ambientSound;

    public override void Start()
    {
        base.Start();
        Statistics.Increment( IntStat.objectivesSpawned );
        Plot plot = Level.Field().NearestPlot( transform.position );
        plot.Reveal();
        foreach( Plot p in Level.Field().GetNearbyNodes( plot.X, plot.Y ) )
        {
            p.Reveal();
        }
        
        plot.AddUniqueEffect( objectiveEffectPrefab );
        
        if( audio == null )
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio.clip = ambientSound;
        audio.loop = true;
        audio.Play();
    }
    
	public override void StepOn( Character character, Plot parent )
	{
		base.StepOn( character, parent );
		
        Player player = character.GetComponent<Player>();
		if( player != null )
		{
            Statistics.Increment( IntStat.objectivesCollected );
			AudioSource.PlayClipAtPoint( pickupSound, transform.position );
			Level.Win();
			parent.SetSurfaceComponent( null, false );
		}
	}
}
