/*
 * Click plays the assigned clip as a one-shot sound at the world origin.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour 
{
		public AudioClip clickSound;
	
		public void Click()
		{
			AudioSource.PlayClipAtPoint(clickSound, Vector3.zero);
		}
}
