/*
 * An icon that slides between its shown offset and hiddenOffset when Hide or UnHide is called,
 * easing over about a quarter second.
 */
using UnityEngine;

public class HidingIcon : SimpleIcon
{	
		public Vector2 hiddenOffset;
		private bool hidden = true;
		private bool animating = false;
	
		protected Vector2 currentPosition;
		private Vector3 currentVelocity;

		public void Start()
		{
			// The icon starts hidden, but it moves only once Hide or UnHide starts an animation.
			currentPosition = hiddenOffset;
		}
	
		public virtual void Update()
		{
			if(animating)
			{
				Vector2 target;
				if(hidden) target = hiddenOffset;
				else target = offset;
				
				currentPosition = Vector3.SmoothDamp(currentPosition, target, ref currentVelocity, 0.25f);
				
				// Snaps to the target once within about 0.03 units, which ends the animation.
				if((target-currentPosition).sqrMagnitude < 0.001)
				{
					currentPosition = target;
					animating = false;
				}
				
				SetGUITexture(texture, currentPosition);
			}
		}
		
		public void Hide()
		{
			hidden = true;
			animating = true;
		}
		
		public void UnHide()
		{
			hidden = false;
			animating = true;
		}
}
