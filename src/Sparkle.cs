/*
 * A pickup sparkle that spawns at a random point within one unit of a position and rises to a
 * randomised height. After that it bobs in place while no player exists. Otherwise it drifts
 * toward a point half a unit above the player and counts as a coin once close. Its pickup sound
 * plays after a random delay of up to 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class Sparkle : ModelBehavior
{
	public AudioClip pickupSound;

    public float movementFraction = 0.1f;
    public float spawnHeight = 0.05f;
    public float endHeight = 0.5f;
    public float endHeightVariation = 0.2f;
    
    Vector3 actualEndPosition;
    bool rising = true;
    
    public override void Start()
    {
        base.Start();
        StartCoroutine( MakeSound() );
    }
    
    public IEnumerator MakeSound()
    {
        // prevent this from getting played a billion times all at once
        yield return new WaitForSeconds( Random.value*0.4f ); 
        AudioSource.PlayClipAtPoint( pickupSound, transform.position );
    }
    
    public void Init( Vector3 position )
    {
        Vector2 vector = Random.insideUnitCircle;
        transform.position = position + new Vector3( vector.x, spawnHeight, vector.y );
        
        // With the default values, the end height falls between 0.3 and 0.7.
        float height = endHeight + Random.Range( -endHeightVariation, endHeightVariation );
        actualEndPosition = new Vector3( transform.position.x, height, transform.position.z );
    }
    
    void Update()
    {
        if( rising )
        {
            Vector3 dif = actualEndPosition - transform.position;
            if( dif.sqrMagnitude < 0.0001f )
            {
                rising = false;
            }
            // Each frame covers a fraction of the remaining gap, so the sparkle slows as it nears
            // the target. Rising ends once it is within 0.01 units, where the squared distance is
            // below 0.0001.
            dif *= Mathf.Min( movementFraction*Time.deltaTime, 1f );
            transform.position += dif;
        }
        else
        {
			// BOUNCE
			Vector3 dif;
			if( Level.Player() == null )
			{
                // Adding the end height to the sine's input gives each sparkle its own bobbing
                // phase.
                dif = new Vector3(
                    0,
                    Mathf.Sin( Time.time*1.1f + actualEndPosition.y * 10 ) * 0.03f,
                    0
                );
			}
			else
			{
				dif = new Vector3(
					Level.Player().transform.position.x,
					0.5f,
					Level.Player().transform.position.z )
					- transform.position;
			
				// A squared distance below 0.25 means the sparkle is within 0.5 units of the
				// target point.
				if( dif.sqrMagnitude < 0.25f )
				{
					Level.GetInventory().CollectCoin();
					Destroy( gameObject );
				}
			}
			
            dif *= Mathf.Min( movementFraction*Time.deltaTime, 1f );
            transform.position += dif;
        }
    }
}
