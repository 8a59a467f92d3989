/*
 * A full-width, 50-pixel options bar that slides between just below the screen and the bottom
 * edge. The slide is eased with SmoothDamp on real time, so it does not depend on Time.time. The
 * static flags are shared with other code, and music and sound choices are stored in PlayerPrefs.
 * A requested tutorial reset is applied only when the bar is hidden or toggled.
 */
using UnityEngine;

public class OptionsMenu : BaseMenu {
	public static bool MusicEnabled = true;
	public static bool SoundEnabled = true;
	public static bool ResetTutorials = false;
	
	public GUIStyle optionsMenuStyle;
	public GUIStyle optionsTextStyle;
	public GUIStyle optionsItemStyle;
	
	
	private Vector2 dimensions;
	private Vector3 currentPosition;
	private Vector3 currentVelocity;
	private bool visible;
	private float lastFrameTime = 0;
	
	void Start() {
		// A missing key defaults to 1, so music and sound start enabled.
		MusicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1) == 1;
		SoundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
		
		dimensions = new Vector2(Screen.width, 50f);
		currentPosition = new Vector3(Screen.width - dimensions.x, Screen.height + dimensions.y, 0);
		currentVelocity = Vector3.zero;
	}
	
	void Update() {
		Vector3 targetPosition;
		if (visible) {
			targetPosition = new Vector3(Screen.width - dimensions.x, Screen.height - dimensions.y, 0);
		} else {
			targetPosition = new Vector3(Screen.width - dimensions.x, Screen.height + dimensions.y, 0);
		}
		float elapsedTime = Time.realtimeSinceStartup - lastFrameTime;
		lastFrameTime = Time.realtimeSinceStartup;
		// The delta is taken from realtimeSinceStartup, and the very large max speed leaves the
		// 0.25 s smoothing time in control.
		currentPosition = Vector3.SmoothDamp(currentPosition, targetPosition, ref currentVelocity, 0.25f, 1000000f, elapsedTime);
	}
	
	public void ToggleVisible() {
		visible = !visible;
		DoResetTutorials();
	}
	
	public void SetVisible() {
		visible = true;
	}
	
	public void SetInvisible() {
		visible = false;
		DoResetTutorials();
	}
	
	private void DoResetTutorials() {
		if (OptionsMenu.ResetTutorials) {
			// The flag is cleared first, so the six tutorial keys are zeroed once per request.
			OptionsMenu.ResetTutorials = false;
			PlayerPrefs.SetInt("Tut_Flag", 0);
			PlayerPrefs.SetInt("Tut_Shotgun", 0);
			PlayerPrefs.SetInt("Tut_Lure", 0);
			PlayerPrefs.SetInt("Tut_Bomb", 0);
			PlayerPrefs.SetInt("Tut_Revealer", 0);
			PlayerPrefs.SetInt("Tut_Hit", 0);
		}
	}
	
	void OnGUI() {
		Rect windowRect = new Rect(currentPosition.x, currentPosition.y, dimensions.x, dimensions.y);
		GUILayout.Window(0, windowRect, WindowContents, string.Empty, optionsMenuStyle);
	}
	
	private void WindowContents(int windowID) {
		// Snapshots taken before the toggles let the code below act only on changes made this
		// frame.
		bool wasMusicEnabled = MusicEnabled;
		bool wasSoundEnabled = SoundEnabled;
		
		GUILayout.BeginHorizontal();
		ResetTutorials = GUILayout.Toggle(ResetTutorials, "Reset Tutorials", optionsItemStyle);
			// The empty label only spaces the toggles apart.
			GUILayout.Label(string.Empty);
		MusicEnabled = GUILayout.Toggle(MusicEnabled, "Music", optionsItemStyle);
		SoundEnabled = GUILayout.Toggle(SoundEnabled, "All Sounds", optionsItemStyle);
		GUILayout.EndHorizontal();
		
		// Volume is changed only on a transition, so other code can still set it while the toggle
		// is steady.
		if(!SoundEnabled && wasSoundEnabled) {
			AudioListener.volume = 0f;
		} else if(SoundEnabled && !wasSoundEnabled) {
			AudioListener.volume = 1f;
		}
		
		if(SoundEnabled != wasSoundEnabled) {
			PlayerPrefs.SetInt("SoundEnabled", SoundEnabled ? 1 : 0);
		}
		
		// The music choice is only persisted here; this method does not act on it otherwise.
		if(MusicEnabled != wasMusicEnabled) {
			PlayerPrefs.SetInt("MusicEnabled", MusicEnabled ? 1 : 0);
		}
	}
}
