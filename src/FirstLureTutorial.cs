using UnityEngine;
using System.Collections;

/**
 * Explain that lures are temporary flags
 * that attract zombies
 *
 * Only appears explicitly if the player
 * has never been used a lure.
 * Otherwise, a normal lure powerup will give a tip modelled off this
 * but with much less explaining.
 */
public class FirstLureTutorial : Tutorial
{
	Flag target;
	GameObject targetModel;
	GameObject ammoModel;
	float cycleTime = 2;
	float currentCycleTime = 0;

	int startingAmmo;
	
	/**
	 * Only appear once the player has a lure.
	 */
	public override bool MonitorForTrigger()
	{
		// Triggers once the player holds at least one lure.
		if(Level.GetInventory().counts[Inventory.Item.Lure] > 0)
		{
			return true;
		}
		
		return false;
	}
	
	/**
	 * First lure has been found.
	 * Call upon the player and inform then of their doom!
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("FirstLureTutorial_start","tutorials");
		targetModel = (GameObject)Instantiate(tutorializer.firstLureModel);
		ammoModel = (GameObject)Instantiate(tutorializer.firstLureAmmoModel);
		// Baseline ammo; usage is detected when the count drops below the highest seen.
		startingAmmo = Level.GetInventory().counts[Inventory.Item.Lure];
		SetClosestFlag();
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
		Playtomic.Log.CustomMetric("FirstLureTutorial_end","tutorials");
	}
	
	/**
	 * Point out the closest flag until a lure is used.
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
			startingAmmo = Mathf.Max(Level.GetInventory().counts[Inventory.Item.Lure], startingAmmo);
			
			if (canceled) // externally disrupted
				yield break;
			
			// Exit once the player uses a lure
			if(Level.GetInventory().counts[Inventory.Item.Lure] < startingAmmo)
				break;
			
			// Make sure we aren't missing targets.
			if( target == null)
			{
				SetClosestFlag();
				yield return null;
				continue;
			}
			
			Vector3 diff = Level.Player().transform.position - target.transform.position;
			float dist = diff.magnitude;
			// First, check to see if the target is too far away.
			// However, we don't recalculate target every frame due to some
			// strange physics problems that can happen when they two 'touch'
			if( dist > 5.0f)
			{
				SetClosestFlag();
				yield return null;
				continue;
			}
			
			targetModel.renderer.enabled = true;
			ammoModel.guiTexture.enabled = true;
			
			currentCycleTime += Time.deltaTime;
			// Wraps the 2-second cycle so the angle stays in 0 to PI.
			if(currentCycleTime > cycleTime)
				currentCycleTime -= cycleTime;

			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			
			// The flag marker bobs between heights 0.25 and 0.5 over the flag.
			targetModel.transform.position = new Vector3(target.transform.position.x, Mathf.Sin(modelAngle) * 0.25f + 0.25f, target.transform.position.z);
			ammoModel.transform.position = new Vector3(Mathf.Sin(-modelAngle) * 0.05f + 0.75f, 0, 0);

			yield return null;
		}
		
		// Persists completion; reached only when a lure is used, never on cancel.
		PlayerPrefs.SetInt("Tut_Lure",1);
		EndTutorial();
	}

	/**
	 * Flag that's closest to the player is our target
	 */
	void SetClosestFlag()
	{
		// Starts from a large sentinel so any flag is nearer; leaves target unchanged if the list
		// is empty.
		float dist = 999999.9f;
		foreach(Flag node in Level.AllFlags())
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
