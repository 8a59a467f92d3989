/*
 * Plays frame ranges of the sprite sheet as numbered animations. Awake registers animation 0 as
 * every frame, looping at defaultFrameRate, and DefineAnimation adds or replaces animations in
 * five parallel arrays indexed by id. PlayAnimation selects one, and each LateUpdate turns elapsed
 * time, or the percent from SetPercentile, into a frame index that is passed to SetFrame.
 */
using System;
using UnityEngine;

public class AnimatedSpriteSheet : SpriteSheet {
	
	private int[] startFrames;
	private int[] endFrames;
	private float[] frameRates;
	private bool[] flippeds;
	private AnimType[] types;
	private int currentAnimation;
	private float animationStartTime;
	private float percent;
	
	/// <summary>
	/// Animation 0 starts out covering frames 0 to frames-1, so the sheet animates even if nothing
	/// else is defined.
	/// </summary>
	public override void Awake() {
		base.Awake();
		startFrames = new int[1];
		endFrames = new int[1];
		frameRates = new float[1];
		flippeds = new bool[1];
		types = new AnimType[1];
		startFrames[0] = 0;
		endFrames[0] = frames - 1;
		frameRates[0] = defaultFrameRate;
		flippeds[0] = false;
		types[0] = AnimType.Looping;
	}
	
	public virtual void LateUpdate() {
		if(types[currentAnimation] == AnimType.Looping) {
			// Frame ranges are inclusive, so start 4 and end 7 give a size of 4.
			int animationSize = (endFrames[currentAnimation] + 1) - startFrames[currentAnimation];
			int currentFrame = (int) ((Time.time - animationStartTime) * frameRates[currentAnimation]);
			// Wraps the elapsed frame count: 1.3 s at 10 fps is 13, and 13 % 4 = 1, so frame 5 is
			// shown.
			currentFrame %= animationSize;
			SetFrame(startFrames[currentAnimation] + currentFrame, flippeds[currentAnimation]);
		} else if(types[currentAnimation] == AnimType.Oneshot) {
			int animationSize = (endFrames[currentAnimation] + 1) - startFrames[currentAnimation];
			int currentFrame = (int) ((Time.time - animationStartTime) * frameRates[currentAnimation]);
			// Holds on the last frame: 13 is clamped to 3, so frame 7 stays up.
			currentFrame = Mathf.Min(currentFrame, animationSize - 1);
			SetFrame(startFrames[currentAnimation] + currentFrame, flippeds[currentAnimation]);
		} else if(types[currentAnimation] == AnimType.Percentile) {
			int animationSize = (endFrames[currentAnimation] + 1) - startFrames[currentAnimation];
			int currentFrame = (int) (percent * animationSize);
			// The clamp covers percent 1.0: 1.0 * 4 = 4 becomes 3.
			currentFrame = Mathf.Min(currentFrame, animationSize - 1);
			SetFrame(startFrames[currentAnimation] + currentFrame, flippeds[currentAnimation]);
		}
	}
	
	/// <summary>
	/// Grows every array to id + 1 and copies the old entries, so any skipped ids hold 0, 0, 0,
	/// false and Looping.
	/// </summary>
	public void DefineAnimation(int id, int startFrame, int endFrame, float frameRate, bool flipped, AnimType type) {
		if(startFrames.Length - 1 < id) {
			int[] biggerStartFrames = new int[id + 1];
			startFrames.CopyTo(biggerStartFrames, 0);
			startFrames = biggerStartFrames;
			
			int[] biggerEndFrames = new int[id + 1];
			endFrames.CopyTo(biggerEndFrames, 0);
			endFrames = biggerEndFrames;
			
			float[] biggerFrameRates = new float[id + 1];
			frameRates.CopyTo(biggerFrameRates, 0);
			frameRates = biggerFrameRates;
			
			bool[] biggerFlippeds = new bool[id + 1];
			flippeds.CopyTo(biggerFlippeds, 0);
			flippeds = biggerFlippeds;
			
			AnimType[] biggerTypes = new AnimType[id + 1];
			types.CopyTo(biggerTypes, 0);
			types = biggerTypes;
		}
		startFrames[id] = startFrame;
		endFrames[id] = endFrame;
		// A frame rate of 0 is swapped for the default, because it would freeze timed animations
		// on their first frame.
		frameRates[id] = frameRate == 0? defaultFrameRate : frameRate;
		flippeds[id] = flipped;
		types[id] = type;
	}
	
	public void PlayAnimation(int anim) {
		// Asking for the animation already playing does not restart its clock, so calling this
		// every frame keeps the playback continuous.
		if(anim != currentAnimation) {
			animationStartTime = Time.time;
			currentAnimation = anim;
		}
	}
	
	public void SetPercentile(float percent) {
		this.percent = percent;
	}
	
	public enum AnimType {
		Looping, Oneshot, Percentile
	}
}
