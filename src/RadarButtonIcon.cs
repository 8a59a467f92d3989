/*
 * A counter icon that also works as a button, showing up, over and down images and firing the
 * radar when clicked.
 */
using UnityEngine;

public class RadarButtonIcon : CounterIcon
{
		public Texture2D upImage;
		public Texture2D overImage;
		public Texture2D downImage;

		public bool CheckInput()
		{
			if(guiTexture.HitTest(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)))
			{
				if(Input.GetMouseButtonUp(0))
				{
					Level.GetInventory().TriggerRevealer();
					Statistics.Increment (IntStat.totalActions);
				}
				
				if(Input.GetMouseButton(0)) guiTexture.texture = downImage;
				else guiTexture.texture = overImage;
				return true;
			}
			else
			{
				guiTexture.texture = upImage;
				return false;
			}
		}
}
