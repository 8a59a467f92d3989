using UnityEngine;
using System.Collections;

/**
 * Explain what shotguns are and the player.
 *
 * Only appears explicitly if the player
 * has never been used a shotgun.
 * Otherwise, a normal shotgun powerup will give a tip modelled off this
 * but with much less explaining.
 */
public class FirstShotgunTutorial : Tutorial
{
	Zombie target;
	GameObject targetModel;
	GameObject ammoModel;
	float cycleTime = 2;
	float currentCycleTime = 0;

	int startingAmmo;
	
	/**
	 * Only appear once the player has a shotgun.
	 */
	public override bool MonitorForTrigger()
	{
		// Triggers once the player holds at least one shotgun.
		if(Level.GetInventory().counts[Inventory.Item.Shotgun] > 0)
		{
			return true;
		}
		
		return false;
	}
	
	/**
	 * First shotgun has been found.
	 * Call upon the player and inform then of their doom!
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("FirstShotgunTutorial_start","tutorials");
		targetModel = (GameObject)Instantiate(tutorializer.firstShotgunModel);
		ammoModel = (GameObject)Instantiate(tutorializer.firstShotgunAmmoModel);
		// Baseline ammo; usage is detected when the count drops below the highest seen.
		startingAmmo = Level.GetInventory().counts[Inventory.Item.Shotgun];
		SetClosestZombie();
		started = true;
	}
	
	/**
	 * Mark it as over.
	 */
	public override void EndTutorial()
	{
		Destroy(targetModel);
		Destroy(ammoModel);
		finished = true;
		Playtomic.Log.CustomMetric("FirstShotgunTutorial_end","tutorials");
	}
	
	/**
	 * Mark the closest zombie until a shotgun is used.
	 */
	public override IEnumerator RunTutorial()
	{
		if (canceled)
			yield break;
		// Add the boop noise around this point.
		tutorializer.PlayBoopNoise();
		
		while(true)
		{
			// Only show our model when appropriate
			targetModel.renderer.enabled = false;
			ammoModel.guiTexture.enabled = false;
			
			// remember the largest we get
			startingAmmo = Mathf.Max(Level.GetInventory().counts[Inventory.Item.Shotgun], startingAmmo);
			
			if (canceled) // externally disrupted
				yield break;
			
			// Exit once the player uses a shotgun
			if(Level.GetInventory().counts[Inventory.Item.Shotgun] < startingAmmo)
				break;
			
			// Make sure we aren't missing targets.
			if( target == null)
			{
				SetClosestZombie();
				yield return null;
				continue;
			}
			
			Vector3 diff = Level.Player().transform.position - target.transform.position;
			float dist = diff.magnitude;
			// First, check to see if the zombie has wandered too far away.
			// However, we don't recalculate target every frame due to some
			// strange physics problems that can happen when they two 'touch'
			if( dist > 5.0f)
			{
				SetClosestZombie();
				yield return null;
				continue;
			}
			
			targetModel.renderer.enabled = true;
			ammoModel.guiTexture.enabled = true;
			
			currentCycleTime += Time.deltaTime;
			if(currentCycleTime > cycleTime)
				currentCycleTime -= cycleTime;

			// The marker follows the zombie itself rather than bobbing above it.
			targetModel.transform.position = target.transform.position;
			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			
			ammoModel.transform.position = new Vector3(Mathf.Sin(-modelAngle) * 0.05f + 0.75f, 0, 0);

			yield return null;
		}
		
		// Persists completion; reached only on use, never on cancel.
		PlayerPrefs.SetInt("Tut_Shotgun",1);
		EndTutorial();
	}

	/**
	 * Zombie that's closest to the player is our target
	 */
	void SetClosestZombie()
	{
		// Starts from a large sentinel so any zombie is nearer; leaves target unchanged if none
		// exist.
		float dist = 999999.9f;
		foreach(Zombie node in Level.AllZombies())
		{
			Vector3 diff = Level.Player().transform.position - node.transform.position;
			float newDist = diff.magnitude;
			if( newDist < dist)
			{
				target = node;
				dist = newDist;
			}
		}
		
	}
}
