using UnityEngine;
using System.Collections;

/**
 * No zombie no tut.
 */
public class FirstZombieTutorial : Tutorial
{
	/**
	 * Appear as soon as there is a zombie.
	 */
	public override bool MonitorForTrigger()
	{
		// MonitorForTrigger guarantees a zombie exists, which the index into AllZombies in
		// RunTutorial relies on.
		return (Level.AllZombies().Count > 0);
	}
	
	/**
	 * Mark tutorial as started.
	 */
	public override void StartTutorial()
	{
		started = true;
	}
	
	/**
	 * Unpause and mark it as over.
	 */
	public override void EndTutorial()
	{
		// Unpauses even if the tutorial ended early.
		Level.Unpause();
		finished = true;
	}
	
	/**
	 * Pan the camera to the first zombie, describe it, then pan back to the player.
	 */
	public override IEnumerator RunTutorial()
	{
		if (canceled)
			yield break;
		
		FollowCamera cam =Camera.mainCamera.GetComponent<FollowCamera>();
		// Pans to the first zombie in the level list, whichever it is.
		cam.target = Level.AllZombies()[0].transform;
		// One frame passes before the distance check so the camera starts moving toward the new
		// target.
		yield return null;
		
		while(cam.DistanceFromTarget() > 1.1f && ! canceled)
		{

			yield return null;
		}
		
		if (canceled)
			yield break;
		
		// The description menu stays up until its Okay button is pressed or the tutorial is
		// cancelled.
		WaitMenu zombieDesc = gameObject.AddComponent<WaitMenu>();
		zombieDesc.drawMenuFunction = ZombieDescriber;
		
		while(zombieDesc.IsFinished() == false && canceled == false)
		{
			yield return null;
		}
		
		// The menu component is removed before the cancel check so it never outlives the tutorial.
		Destroy(zombieDesc);
		if (canceled)
			yield break;
		
		cam.target = Level.Player().transform;
		yield return null;
		
		while(cam.DistanceFromTarget() > 1.1f && canceled == false)
		{
			yield return null;
		}
		
		// Reached after panning back, or once cancelled during that final pan.
		EndTutorial();
	}

	/**
	 * Ask player for input.
	 */
	bool ZombieDescriber()
	{
		bool clicky = false;
		float menuWidth = 150f;
		float menuHeight = 75f;
		Rect guiRect = new Rect(Screen.width*0.5f + 20f,Screen.height*0.5f - menuHeight,menuWidth,menuHeight);
		GUILayout.BeginArea(guiRect);
		GUILayout.Label("Zombie!!");
		clicky = GUILayout.Button("Okay!");
		// Clears input so the same click does not also act on the game field.
		if(clicky)
			Input.ResetInputAxes();
		
		GUILayout.EndArea();
		return clicky;
	}
}
