/*
 * Ground mine that, when stepped on, reveals its plot and explodes after a delay, spawning a blast
 * that hits whatever it touches. The detonation leaves a scar effect and a charred flag doodad,
 * shakes the camera, marks the plot Detonated and notifies the combo system, then kills the mine.
 * StepOn stores the plot and the character, and the explosion in Update reads both, so it depends
 * on StepOn having run first.
 */
using UnityEngine;

public class Mine : GroundComponent
{

	bool triggered = false;
	float explodeTime;
	public float mineTriggerDelay = .8f;
	
	Plot parentPlot;
	Character triggerer;
	public GenericPlotEffect mineScarEffect;
	
	public GameObject explosionEffect;
	
	public MineBlast mineBlastPrefab;
	
	public Doodad charredFlagModel;
	
	public AudioClip triggerSound;
	
	void Update()
	{
		// Explodes on the first frame after the fuse runs out; a step at 10.0s with the default
		// 0.8 delay detonates just after 10.8s.
		if( triggered && Time.time > explodeTime)
		{
			
			//BOOM!
			MineBlast blast = (MineBlast)Instantiate(mineBlastPrefab, transform.position, Quaternion.identity);
			if (parentPlot.GetComponent<Lure>() != null)
				blast.wasFromLure = true;
			// Only a player-triggered mine makes the blast lethal to the player and records the
			// death for ShowSolution's unmarked-mine effect.
			if(triggerer != null && triggerer.GetComponent<Player>() != null)
			{
				blast.wasTriggeredByPlayer = true;
				parentPlot.playerDiedHere = true;
			}
			
			//Scar!
			GenericPlotEffect scar = (GenericPlotEffect)Instantiate(mineScarEffect, transform.position, Quaternion.identity);
			parentPlot.AddEffect(scar);
			
			//Doodads!!
			
			parentPlot.AddDoodad(charredFlagModel);
			
			//Camera shake
			Camera.mainCamera.GetComponent<FollowCamera>().ShakeScreen(transform.position);
			Instantiate(explosionEffect, transform.position, Quaternion.identity);
			
			parentPlot.ChangeFlagStatus(Plot.FlagStatus.Detonated);
			parentPlot.CompletionStateChanged();
			
			Level.GetComboSystem().MineFlag(transform.position);
			
			Kill();
		}
		
		Debug.DrawLine(transform.position + new Vector3(-0.25f, 0, -0.25f), transform.position + new Vector3(0.25f, 0, 0.25f), Color.red);
		Debug.DrawLine(transform.position + new Vector3(0.25f, 0, -0.25f), transform.position + new Vector3(-0.25f, 0, 0.25f), Color.red);
	}
	
	public override void StepOn(Character character, Plot parent)
	{
		// A second step during the fuse neither resets the timer nor replays the sound.
		if(triggered) return;
		
		parent.Reveal();
		parentPlot = parent;
		triggerer = character;
		
		explodeTime = Time.time + mineTriggerDelay;
		triggered = true;
		
		AudioSource.PlayClipAtPoint(triggerSound, transform.position);
	}
	
	public override GroundRules.Kind Kind()
	{
		// Reporting a separate kind once revealed lets GroundRules give a known mine its own
		// travel cost.
		if(revealed)
			return GroundRules.Kind.RevealedMine;
		return GroundRules.Kind.Mine;
	}
	
	bool revealed;
	
	public override void Reveal()
	{
		base.Reveal();
		revealed = true;
	}
}
