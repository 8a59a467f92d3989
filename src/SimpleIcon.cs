/*
 * Base class for HUD icons: positions and scales a GUITexture in screen-fraction coordinates from
 * a pixel offset, scaled by the screen width against a 1024-pixel reference.
 */
using UnityEngine;

public class SimpleIcon : MonoBehaviour
{	

		public Vector2 offset;
		protected GUITexture texture;

		private float nativeWidth = 1024f;

		public virtual void Awake()
		{
			texture = GetComponent<GUITexture>();
			SetGUITexture(texture, offset);
		}
	
		protected void SetGUITexture(GUITexture tex, Vector2 position)
		{
			float factor = Screen.width / nativeWidth;
			float xpos = position.x / Screen.width;
			xpos *= factor;
			// The anchor side comes from the sign of this icon's offset field: a negative x
			// anchors to the right and a negative y to the bottom.
			xpos = (offset.x<0f)? 1+xpos: xpos;
		
			float ypos = position.y / Screen.height;
			ypos *= factor;
			ypos = (offset.y<0f)? -ypos: 1-ypos;
		
			float xscale = tex.texture.width;
			float yscale = tex.texture.height;
			// At a width of 2048 the factor is 2, so a 128-pixel texture spans 128/2048*2 = 0.125
			// of the screen width.
			float scalex = xscale/Screen.width * factor;
			float scaley = yscale/Screen.height * factor;
			tex.transform.position = new Vector3 (
				xpos,
				ypos,
				tex.transform.position.z);
			tex.transform.localScale = new Vector3(scalex, scaley, 1);
		}
		
}
