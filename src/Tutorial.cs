using UnityEngine;
using System.Collections;

// A tutorial listens for an event and then displays an interactive
// menu to the user.
public abstract class Tutorial : MonoBehaviour
{
	public bool started;
	public bool finished;
	public bool canceled;
	public Tutorializer tutorializer;

	public abstract bool MonitorForTrigger();
	public abstract void StartTutorial();
	public abstract void EndTutorial();
	public abstract IEnumerator RunTutorial();

	/// <summary>
	/// Marks the tutorial as cancelled before ending it, so EndTutorial can tell a cancel from a
	/// normal finish.
	/// </summary>
	public void Cancel()
	{
		canceled = true;
		EndTutorial();
	}
}
