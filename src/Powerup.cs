/*
 * Surface pickup that bobs its model between 0.25 and 0.75 above the plot and plays its pickup
 * sound only when a player steps on it.
 */
using UnityEngine;

public abstract class Powerup : SurfaceComponent
{
	public AudioClip pickupSound;
	
	public override void Start()
	{
		base.Start();
	}
	
	protected virtual void Update() 
	{
		model.transform.localPosition = new Vector3(0, Mathf.Sin(Time.time * 1.9f) * 0.25f + 0.5f, 0);
	}
	
	public override void StepOn(Character character, Plot parent)
	{
		if(character.GetComponent<Player>() != null && pickupSound != null)
			AudioSource.PlayClipAtPoint(pickupSound, transform.position);
		base.StepOn(character, parent);
	}
}
