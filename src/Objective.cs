/*
 * Spins an objective marker and keeps its model visible. Each frame the model rotates. If the
 * object's position falls outside the main camera's viewport, the model moves to the nearest point
 * on the screen edge, 15 units in front of the camera; otherwise it returns to the object's own
 * position. When the player steps on it, it is removed from its plot.
 */
using UnityEngine;

public class Objective : SurfaceComponent
{
    public float rotSpeed;
    
    [System.NonSerialized]
    public HomeBase owner;
    
    public override void Start()
    {
        base.Start();
        transform.localPosition = new Vector3( 0, 0.5f, 0 );
        transform.Rotate( 45, 45, 45 );
    }

    void Update()
    {
        model.transform.Rotate( 0, rotSpeed*Time.deltaTime, 0 );

        Vector3 viewportPos = Camera.mainCamera.WorldToViewportPoint( transform.position );
        bool offscreen = false;
        
        if( viewportPos.x < 0 )
        {
            viewportPos.x = 0;
            offscreen = true;
        }
        else if( viewportPos.x > 1 )
        {
            viewportPos.x = 1;
            offscreen = true;
        }
        
        if( viewportPos.y < 0 )
        {
            viewportPos.y = 0;
            offscreen = true;
        }
        if( viewportPos.y > 1 )
        {
            viewportPos.y = 1;
            offscreen = true;
        }

        if( offscreen )
        {
            viewportPos.z = 15;
            model.transform.position = Camera.mainCamera.ViewportToWorldPoint( viewportPos );
        }
        else
        {
            model.transform.localPosition = Vector3.zero;
        }
    }
    
	public override void StepOn( Character character, Plot parent )
	{
		base.StepOn( character, parent );
        Player player = character.GetComponent<Player>();
		if( player != null )
		{
			parent.SetSurfaceComponent( null, false );
		}
	}
}
