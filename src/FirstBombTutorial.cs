using UnityEngine;
using System.Collections;

/**
 * Explain that bombs kill zombies,
 * and they kill other stuff too!
 *
 * Only appears explicitly if the player
 * has never used a bomb.
 * Otherwise, a normal bomb powerup will give a tip modelled off this
 * but with much less explaining.
 */
public class FirstBombTutorial : Tutorial
{
	Plot target;
	GameObject targetModel;
	GameObject ammoModel;
	float cycleTime = 2;
	float currentCycleTime = 0;

	int startingAmmo;
	
	/**
	 * Only appear once the player has a bomb.
	 */
	public override bool MonitorForTrigger()
	{
		// Triggers once the player holds at least one landmine.
		if(Level.GetInventory().counts[Inventory.Item.Landmine] > 0)
		{
			return true;
		}
		
		return false;
	}
	
	/**
	 * First bomb has been found.
	 * Call upon the player and inform then of their doom!
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("BombTutorial_start","tutorials");
		targetModel = (GameObject)Instantiate(tutorializer.firstBombModel);
		ammoModel = (GameObject)Instantiate(tutorializer.firstBombAmmoModel);
		// Baseline ammo; usage is detected when the count drops below the highest seen.
		startingAmmo = Level.GetInventory().counts[Inventory.Item.Landmine];
		SetClosestPlot();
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
		Playtomic.Log.CustomMetric("BombTutorial_end","tutorials");
	}
	
	/**
	 * Point out a nearby plot until a bomb is used.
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
			startingAmmo = Mathf.Max(Level.GetInventory().counts[Inventory.Item.Landmine], startingAmmo);
			
			if (canceled) // externally disrupted
				yield break;
			
			// Exit once the player uses a bomb
			if(Level.GetInventory().counts[Inventory.Item.Landmine] < startingAmmo)
				break;
			
			// Make sure we aren't missing targets.
			if( target == null)
			{
				SetClosestPlot();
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
				SetClosestPlot();
				yield return null;
				continue;
			}
			
			targetModel.renderer.enabled = true;
			ammoModel.guiTexture.enabled = true;
			
			currentCycleTime += Time.deltaTime;
			// Wraps the 2-second cycle so the angle runs 0 to PI and the sine stays non-negative.
			if(currentCycleTime > cycleTime)
				currentCycleTime -= cycleTime;

			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			
			// The target marker bobs between heights 0.25 and 0.5 over the plot.
			targetModel.transform.position = new Vector3(target.transform.position.x, Mathf.Sin(modelAngle) * 0.25f + 0.25f, target.transform.position.z);
			// Ammo indicator sits near x 0.75 and dips to 0.70 at mid-cycle.
			ammoModel.transform.position = new Vector3(Mathf.Sin(-modelAngle) * 0.05f + 0.75f, 0, 0);

			yield return null;
		}
		
		// Persists completion; reached only when a bomb is used, never on cancel.
		PlayerPrefs.SetInt("Tut_Bomb",1);
		EndTutorial();
	}

	/**
	 * First revealed plot near the player is our target
	 */
	void SetClosestPlot()
	{
		foreach(Plot node in Level.Field().GetNearbyNodes(Level.Player().transform.position.x,Level.Player().transform.position.z))
		{
			// Picks the first revealed neighbour in list order, not the nearest; leaves target
			// unchanged if none is revealed.
			if(node.isRevealed)
			{
				target = node;
				return;
			}
		}
	}
}
