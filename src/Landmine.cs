/*
 * Counts a placed mine down to its explosion. Start sets the explode time and plays the place
 * sound. Each frame, Update then either spawns the blast, shakes the camera, spawns the effect and
 * removes the mine, or advances the sprite animation.
 */
using UnityEngine;

/*
 * A mine that explodes after a short delay.
 */
public class Landmine : SurfaceComponent
{
	bool triggered;
	float explodeTime;
	// In seconds
	public float mineTriggerDelay = 0.8f;
 	public GameObject explosionEffect;
	
	// Actual bomb prefab
	public LandmineBlast mineBlastPrefab;
	
	// Audio
	public AudioClip placeSound;
	
	/**
	 * Start
	 */
	public override void Start()
	{
		base.Start();
		
		explodeTime = Time.time + mineTriggerDelay;
		triggered = true;

		if(audio == null)
			gameObject.AddComponent("AudioSource");
		audio.clip = placeSound;
		audio.Play();
	}
	
	void Update ()
	{
		if (triggered && Time.time > explodeTime)
		{
			Instantiate(mineBlastPrefab,transform.position,Quaternion.identity);
			Camera.mainCamera.GetComponent<FollowCamera>().ShakeScreen(transform.position);
			Instantiate(explosionEffect, transform.position, Quaternion.identity);
			Kill();
		}
		else
		{
			AnimatedSpriteSheet sprite = model.GetComponent<AnimatedSpriteSheet>();
			if (sprite != null)
			{
				// With the 0.8 s delay and 0.2 s elapsed, percentLeft is 0.75, so the sprite is
				// set to 0.25.
				float percentLeft = (explodeTime-Time.time)/mineTriggerDelay;
				sprite.SetPercentile(1-percentLeft);
			}
		}
	}
}
