using UnityEngine;

// This class provides a configurable convenience wrapper to define a single animation version of an animated sprite.
public class SingleAnimationSprite : AnimatedSpriteSheet
{
    /// <summary>
    /// Frames are indices into the sheet, numbered row by row from the top left.
    /// </summary>
    public int startFrame;
    public int endFrame;
    public bool flip;
    public AnimatedSpriteSheet.AnimType type;

	public override void Awake()
	{
		base.Awake();
		// Registered as animation 0; base.Awake must run first so the sheet is set up.
		DefineAnimation(0, startFrame, endFrame, 0, flip, type);
	}
}
