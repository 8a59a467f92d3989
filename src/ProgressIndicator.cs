/*
 * Slides a marker between offset and endOffset to show progress.
 */
using UnityEngine;

public class ProgressIndicator : SimpleIcon
{
		public Vector2 endOffset;
	
		public override void Awake()
		{
			base.Awake();
		}
		
		public void setProgress(float percent)
		{
			// Lerp clamps percent to the range 0 to 1.
			Vector2 pos = Vector2.Lerp(offset, endOffset, percent);
			SetGUITexture(guiTexture, pos);
		}
}
