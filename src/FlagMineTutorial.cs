using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Prompt the player that they can flag.
 */
public class FlagMineTutorial : Tutorial
{
	Plot determined;
	List<Plot> flaggable;
	GameObject model;
	float cycleTime = 2;
	float currentCycleTime = 0;
	
	PlotEffect goodPlotEffect;
	PlotEffect badPlotEffect;

	/// <summary>
	/// Static, so the count of tips shown is shared across instances and each queued instance sees
	/// earlier tips.
	/// </summary>
	static int tipCount = 0;

	
	/**
	 * If the player stands on an empty plot,
	 * there is nothing visible around to shoot,
	 * and they haven't flagged in the 10 seconds,
	 * time to tut.
	 */
	public override bool MonitorForTrigger()
	{
		if(Level.Player() == null)
		{
			return false;
		}
		
		// Back-off grows with each tip shown: none for the first, 10 seconds after a flag for the
		// second, 20 for the third.
		if(Level.GetInventory().lastUsed[Inventory.Item.Flag] + tipCount * 10.0f > Time.time)
			return false;
		
		foreach( Plot node in Level.Field().GetNearbyNodes(Level.Player().transform.position.x, Level.Player().transform.position.z))
		{
			flaggable = node.NearbyFlaggablePlots();
			// Takes the first nearby plot with a non-null flaggable list; flaggable is overwritten
			// on every check.
			if ( flaggable != null)
			{
				determined = node;
				return true;
			}
		}
		
		return false;
	}
	
	/**
	 * Show the flag model and prepare the plot effects.
	 */
	public override void StartTutorial()
	{
		Playtomic.Log.CustomMetric("FlagTutorial_start","tutorials");
		// Only the first two tips show the bouncing flag model; later ones rely on highlights
		// alone.
		if (tipCount < 2)
		{
			model = (GameObject)Instantiate(tutorializer.firstFlagModel, determined.transform.position, Quaternion.identity);
		}
		
		goodPlotEffect = tutorializer.firstFlagGoodSquare;
		badPlotEffect = tutorializer.firstFlagBadSquare;
		started = true;
	}
	
	/**
	 * Queue the next tip, or mark the tutorial as done for good.
	 */
	public override void EndTutorial()
	{
		if (tipCount < 2)
		{
			Destroy(model);
		}
		
		// Queues another instance until five tips have run; the sixth saves completion and stops
		// re-queuing.
		if (tipCount < 5)
		{
			tutorializer.AddTutorial<FlagMineTutorial>();
		}
		else
		{
			PlayerPrefs.SetInt("Tut_Flag",1);
			Playtomic.Log.CustomMetric("FlagTutorial_finalend","tutorials");
		}
		
		
		// Incremented after the checks above, so they compare against this tip's own index.
		tipCount++;
		finished = true;
		Playtomic.Log.CustomMetric("FlagTutorial_end","tutorials");
	}
	
	/**
	 * Give players the boop!
	 */
	public override IEnumerator RunTutorial()
	{
		if (canceled)
			yield break;
		// Add the boop noise around this point.
		tutorializer.PlayBoopNoise();
		
		bool goodPlotHilighted = false;
		bool badPlotHilighted = false;
 
		while(true)
		{
			// We never know when something is going to get revealed
			// in the middle of the tut.
			// Perhaps should really find a better way to do this, though.
			if(flaggable[0].isRevealed || flaggable[0].flagStatus == Plot.FlagStatus.Flagged)
				flaggable = determined.NearbyFlaggablePlots();
			
			// Finishes once the determined plot is completed rather than after any single flag.
			if (determined.isCompleted)
				break;
			
			if (canceled) // externally disrupted
				yield break;
			
			// Glow the plots
			currentCycleTime += Time.deltaTime;
			// Each 2-second cycle clears both highlight flags so the effects are added again next
			// cycle.
			if(currentCycleTime > cycleTime)
			{
				currentCycleTime -= cycleTime;
				goodPlotHilighted = false;
				badPlotHilighted = false;
			}
			
			if( currentCycleTime > 0 && goodPlotHilighted == false)
			{
				determined.AddUniqueEffect(goodPlotEffect);
				goodPlotHilighted = true;
			}
			// Neighbours light a quarter second after the determined plot, so the glow appears
			// staggered.
			if( currentCycleTime > 0.25f && badPlotHilighted == false)
			{
				foreach( Plot node in flaggable)
				{
					node.AddUniqueEffect(badPlotEffect);
				}
				badPlotHilighted = true;
			}
			
			float modelAngle = currentCycleTime/cycleTime * Mathf.PI;
			if (tipCount < 2)
			{
				// The flag model bobs between heights 0.25 and 0.5 over the first flaggable plot.
				model.transform.position = new Vector3(flaggable[0].transform.position.x, Mathf.Sin(modelAngle) * 0.25f + 0.25f, flaggable[0].transform.position.z);
			}
			yield return null;
		}
		
		EndTutorial();
	}
}
