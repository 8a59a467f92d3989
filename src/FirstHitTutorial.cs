using UnityEngine;
using System.Collections;

/**
 * Reminder that the player can get hurt.
 */
public class FirstHitTutorial : Tutorial
{
	GameObject hitModel;
	float cycleTime = 2;
	float currentCycleTime = 0;
	
	
	/**
	 * Only appear once the player has lost health.
	 */
	public override bool MonitorForTrigger()
	{
		// Triggers once health drops below 3.
		if(Level.GetInventory().counts[Inventory.Item.Health] < 3)
		{
			return true;
		}
		
		return false;
	}
	
	/**
	 * The player got hurt.
	 * Explain it all!
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("FirstHitTutorial_start","tutorials");
		hitModel = (GameObject)Instantiate(tutorializer.firstHitModel);
		started = true;
	}
	
	/**
	 * Mark it as over.
	 */
	public override void EndTutorial()
	{
		Destroy(hitModel);
		finished = true;
		Playtomic.Log.CustomMetric("FirstHitTutorial_end","tutorials");
	}
	
	/**
	 * Briefly pulse the health icon.
	 */
	public override IEnumerator RunTutorial()
	{
		if (canceled)
			yield break;
		// Add the boop noise around this point.
		tutorializer.PlayBoopNoise();
		
		float startTime = Time.time;
		// Pulses for a fixed 10 seconds and has no other exit condition apart from cancelling.
		while(Time.time < startTime + 10.0f)
		{
			if (canceled) // externally disrupted
				yield break;
			
			// Calc Pulse
			currentCycleTime += Time.deltaTime;
			// Wraps the 2-second cycle so the angle stays in 0 to PI.
			if(currentCycleTime > cycleTime)
				currentCycleTime -= cycleTime;

			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			
			// The health icon swings between x 0.05 and 0.10.
			hitModel.transform.position = new Vector3(Mathf.Sin(modelAngle) * 0.05f + 0.05f, 0, 0);

			yield return null;
		}
		
		// Completion is saved only after the full pulse; a cancelled run saves nothing.
		PlayerPrefs.SetInt("Tut_Hit",1);
		EndTutorial();
	}
}
