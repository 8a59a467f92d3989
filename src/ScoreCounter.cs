/*
 * Places and scales a GUIText score readout by the same screen-relative rule as SimpleIcon, but
 * against an 800-pixel reference width, and shows the score as text.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour
{
		public Vector2 offset;
		public int score;
	
		private float nativeWidth = 800f;
	
		public void Start()
		{
			float factor = Screen.width / nativeWidth;
			float xpos = offset.x / Screen.width;
			xpos *= factor;
			// A negative x anchors to the right edge: at width 1600, offset.x of -100 gives 1 -
			// 0.125 = 0.875.
			xpos = (offset.x<0)? 1+xpos: xpos;
	
			float ypos = offset.y / Screen.height;
			ypos *= factor;
			ypos = (offset.y<0)? -ypos: 1-ypos;
	
			float scalex = 200f/Screen.width * factor;
			float scaley = 200f/Screen.height * factor;
			guiText.transform.position = new Vector3 (
				xpos,
				ypos,
				guiText.transform.position.z);
	
			guiText.transform.localScale = new Vector3(scalex, scaley, 1);
	
			SetScore(score);
		}
	
		public void SetScore(int count)
		{
			score = count;
			guiText.text = score.ToString();
		}
}
