/*
 * Runs one-time tutorials. Start attaches a Tutorial component for each tutorial whose PlayerPrefs
 * flag is still 0. Update polls the waiting ones' triggers, starts at most one per frame, and ends
 * and destroys those that report finished. Started tutorials run as coroutines on this component,
 * which CancelAllTutorials stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorializer : MonoBehaviour
{
	public AudioClip tutorialBoopSound;

	public GameObject firstFlagModel;
	public PlotEffect firstFlagGoodSquare;
	public PlotEffect firstFlagBadSquare;

	public GameObject firstShotgunModel;
	public GameObject firstShotgunAmmoModel;

	public GameObject firstLureModel;
	public GameObject firstLureAmmoModel;

	public GameObject firstBombModel;
	public GameObject firstBombAmmoModel;

	public GameObject firstRevealerModel;

	public GameObject firstHitModel;

	List<Tutorial> tutorials;
	List<Tutorial> activeTutorials;

	// Use this for initialization
	void Start()
	{
		tutorials = new List<Tutorial>();
		activeTutorials = new List<Tutorial>();

		if (PlayerPrefs.GetInt("Tut_Flag", 0) == 0)
		{
			AddTutorial<FlagMineTutorial>();
		}

		if (PlayerPrefs.GetInt("Tut_Shotgun", 0) == 0)
		{
			AddTutorial<FirstShotgunTutorial>();
		}

		if (PlayerPrefs.GetInt("Tut_Lure", 0) == 0)
		{
			AddTutorial<FirstLureTutorial>();
		}

		if (PlayerPrefs.GetInt("Tut_Bomb", 0) == 0)
		{
			AddTutorial<FirstBombTutorial>();
		}

		if (PlayerPrefs.GetInt("Tut_Revealer", 0) == 0)
		{
			AddTutorial<FirstRevealerTutorial>();
		}
		if (PlayerPrefs.GetInt("Tut_Hit", 0) == 0)
		{
			AddTutorial<FirstHitTutorial>();
		}
	}

	public void AddTutorial<T>() where T : Tutorial
	{
		Tutorial tutorial = gameObject.AddComponent<T>();
		// The back-reference is set before the tutorial is listed, so it exists before Update
		// first calls MonitorForTrigger; AddTutorial needs Start to have created the lists.
		tutorial.tutorializer = this;

		tutorials.Add(tutorial);
	}

	// Update is called once per frame
	void Update()
	{
		// Walking backwards lets an entry be removed without skipping the next one.
		for (int i = tutorials.Count - 1; i >= 0; --i)
		{
			Tutorial tutorial = tutorials[i];
			if (tutorial.MonitorForTrigger())
			{
				tutorials.Remove(tutorial);
				activeTutorials.Add(tutorial);

				// StartTutorial runs before the coroutine's first step.
				tutorial.StartTutorial();
				StartCoroutine(tutorial.RunTutorial());
				break; // only add one per frame
			}
		}

		for (int i = activeTutorials.Count - 1; i >= 0; --i)
		{
			Tutorial tutorial = activeTutorials[i];
			if (tutorial.finished)
			{
				tutorial.EndTutorial();
				activeTutorials.Remove(tutorial);
				// Destroying removes only the tutorial component, and this GameObject remains.
				Destroy(tutorial);
			}
		}
	}

	// Cancels any currently running tutorials, without marking them as completed.
	public void CancelAllTutorials()
	{
		foreach (Tutorial t in activeTutorials)
		{
			t.Cancel();
		}

		StopAllCoroutines();
	}

	// Create a sound to play 
	public void PlayBoopNoise()
	{
		if (audio == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		audio.clip = tutorialBoopSound;
		audio.Play();
	}
}
