/*
 * Picks this sprite's animation from the parent Character's state and facing each frame. Start
 * registers the inspector's animDefs with their Anim value as the id, then caches the Character
 * and controller on the parent. LateUpdate chooses an Anim, plays it and lets the base class
 * advance the frame.
 */
using System;
using UnityEngine;

public class CharacterAnimatedSprite : AnimatedSpriteSheet {
	
	[HideInInspector]	
	public AnimationDefinition[] animDefs;
	private Anim lastAnimation;
	private Character character;
	private CharacterControllerBase controller;
	
	/// <summary>
	/// Runs after the base Awake, so a definition for Run_NW (id 0) replaces the default all-frames
	/// animation.
	/// </summary>
	private void Start() {
		foreach(AnimationDefinition def in animDefs) {
			DefineAnimation((int) def.anim, def.startFrame, def.endFrame, def.frameRate, def.flipped, def.type);
		}
		// Needs a Character on the parent transform, because LateUpdate reads it without a null
		// check.
		character = transform.parent.GetComponent<Character>();
		controller = transform.parent.GetComponent<CharacterControllerBase>();
	}
	
	public override void	 LateUpdate() {
		if(character.characterState == Character.CharacterState.Spawning) {
			lastAnimation = Anim.Spawn;
		} else if(character.characterState == Character.CharacterState.TakeDamage) {
			lastAnimation = Anim.TakeDamage;
		} else if(character.characterState == Character.CharacterState.Attack) {
			if(character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Attack_NE;
			} else if(character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Attack_NW;
			} else if(character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Attack_SE;
			} else if(character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Attack_SW;
			}
		} else if(character.characterState == Character.CharacterState.Windup) {
			if(character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Windup_NE;
			} else if(character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Windup_NW;
			} else if(character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Windup_SE;
			} else if(character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Windup_SW;
			}
		} else if(character.characterState == Character.CharacterState.Idle) {
			if(character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Idle_NE;
			} else if(character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Idle_NW;
			} else if(character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Idle_SE;
			} else if(character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Idle_SW;
			}
		} else {
			if(character.facing == Character.Direction.NE) {
				lastAnimation = Anim.Run_NE;
			} else if(character.facing == Character.Direction.NW) {
				lastAnimation = Anim.Run_NW;
			} else if(character.facing == Character.Direction.SE) {
				lastAnimation = Anim.Run_SE;
			} else if(character.facing == Character.Direction.SW) {
				lastAnimation = Anim.Run_SW;
			}
		}
		// Played before base.LateUpdate so a change of animation shows in this same frame.
		PlayAnimation((int) lastAnimation);
		
		base.LateUpdate();
	}
	
	/// <summary>
	/// The order here sets the ids used by DefineAnimation and PlayAnimation, so reordering it
	/// remaps the defined animations.
	/// </summary>
	public enum Anim { 
		Run_NW, Run_NE, Run_SW, Run_SE,
		Idle_NW, Idle_NE, Idle_SW, Idle_SE,
		Windup_NW, Windup_NE, Windup_SW, Windup_SE,
		Attack_NW, Attack_NE, Attack_SW, Attack_SE,
		Spawn, TakeDamage
	}
	
	[Serializable]
	public class AnimationDefinition {
		public Anim anim;
		public int startFrame;
		public int endFrame;
		public float frameRate;
		public bool flipped;
		public AnimatedSpriteSheet.AnimType type;
	};
}
