/*
 * Launches a coin upward in a random direction. Each frame it is pulled toward the player while
 * one exists, falls under gravity, loses speed to damping and bounces off a floor height. It is
 * added to the inventory once it comes within collectDistance of the player.
 */
using UnityEngine;

public class Coin : ModelBehavior
{
    public float speed = 1f;
    public float attractionForce = 1f;
    public float collectDistance = 0.5f;
    
    public float damping = 0.95f;
    public float spawnHeight = 0.5f;
    
    public float floorheight = 0.1f;
    public float gravity = 0.01f;
    
    Vector3 velocity;
    
    public override void Start()
    {
        base.Start();
        velocity = Random.onUnitSphere;
        // The vertical part is forced positive and raised by 1.5, so every coin launches upward;
        // for example, a y of -0.3 becomes 1.8.
        velocity.y = Mathf.Abs( velocity.y ) + 1.5f;
    }

    public void Init( Vector3 position )
    {
        transform.position = position + new Vector3( 0, spawnHeight, 0 );
    }
    
    public void Update()
    {
        if( Level.Player() != null )
        {
            Vector3 vectorToPlayer = Level.Player().transform.position - transform.position;
            if( vectorToPlayer.magnitude < collectDistance )
            {
                Level.GetInventory().CollectCoin();
                Destroy( gameObject );
            }
            velocity += vectorToPlayer.normalized*attractionForce * Time.deltaTime;
        }
        
        velocity.y -= gravity * Time.deltaTime;
        
        // Damping is raised to the power of the frame time, so decay is per second and does not
        // depend on frame rate: one second of frames at 0.95 scales velocity by 0.95 overall.
        velocity *= Mathf.Pow( damping, Time.deltaTime );
        transform.position += velocity * speed * Time.deltaTime;
        
        if( transform.position.y < floorheight && velocity.y < 0 )
        {
            transform.position = new Vector3( transform.position.x, floorheight, transform.position.z );
            velocity.y *= -1;
        }
    }
}
