/*
 * Shows one texture from counts, chosen by the frame index.
 */
using UnityEngine;

public class Tally : MonoBehaviour
{
		public Texture[] counts;
	
		public void SetFrame(int frame)
		{
			guiTexture.texture = counts[frame];
		}
}
