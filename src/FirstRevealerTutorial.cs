using UnityEngine;
using System.Collections;

/**
 * Explain that revealers open surrounding
 * tiles to show the player surrounding zombies.
 *
 * Only appears explicitly if the player
 * has never been used a revealer.
 * Otherwise, a normal revealer powerup
 * will give a tip modelled off this
 * but with much less explaining.
 */
public class FirstRevealerTutorial : Tutorial
{
	GameObject ammoModel;
	float cycleTime = 2;
	float currentCycleTime = 0;

	int startingAmmo;
	
	/**
	 * Only appear once the player has a revealer.
	 */
	public override bool MonitorForTrigger()
	{
		// Triggers once the player holds at least one revealer.
		if(Level.GetInventory().counts[Inventory.Item.Revealer] > 0)
		{
			return true;
		}
		
		return false;
	}
	
	/**
	 * First revealer has been found.
	 * Call upon the player and inform then of their doom!
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("FirstRevealerTutorial_start","tutorials");
		ammoModel = (GameObject)Instantiate(tutorializer.firstRevealerModel);
		// Baseline ammo; usage is detected when the count drops below the highest seen.
		startingAmmo = Level.GetInventory().counts[Inventory.Item.Revealer];
		started = true;
	}
	
	/**
	 * Mark it as over.
	 */
	public override void EndTutorial()
	{
		Destroy(ammoModel);
		finished = true;
		Playtomic.Log.CustomMetric("FirstRevealerTutorial_end","tutorials");
	}
	
	/**
	 * Briefly pulse the revealer ammo count until it goes down.
	 */
	public override IEnumerator RunTutorial()
	{
		if (canceled)
			yield break;
		// Add the boop noise around this point.
		tutorializer.PlayBoopNoise();
		
		while(true)
		{
			if (canceled) // externally disrupted
				yield break;
			
			// remember the largest we get
			startingAmmo = Mathf.Max(Level.GetInventory().counts[Inventory.Item.Revealer], startingAmmo);
			
			// Exit once the player uses a revealer
			if(Level.GetInventory().counts[Inventory.Item.Revealer] < startingAmmo)
				break;
			
			currentCycleTime += Time.deltaTime;
			// Wraps the 2-second cycle so the angle stays in 0 to PI.
			if(currentCycleTime > cycleTime)
				currentCycleTime -= cycleTime;

			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			
			// The ammo icon swings between x 0.70 and 0.75; no target marker is shown.
			ammoModel.transform.position = new Vector3(Mathf.Sin(-modelAngle) * 0.05f + 0.75f, 0, 0);

			yield return null;
		}
		
		// Persists completion; reached only on use, never on cancel.
		PlayerPrefs.SetInt("Tut_Revealer",1);
		EndTutorial();
	}
}
