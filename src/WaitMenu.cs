/*
 * Draws a menu through a supplied delegate on each GUI pass, and IsFinished reports what the
 * latest call returned.
 */
using UnityEngine;

public class WaitMenu : MonoBehaviour
{
	public delegate bool DrawMenu();

	public DrawMenu drawMenuFunction;

	bool finished;

	public bool IsFinished()
	{
		return finished;
	}

	void OnGUI()
	{
		if (drawMenuFunction != null)
		{
			finished = drawMenuFunction();
		}
		else
		{
			Debug.LogError("WaitMenu was not provided with any method to draw with!");
		}
	}
}
