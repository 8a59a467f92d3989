/*
 * Draws a pause overlay centred on the screen with resume, restart and quit buttons stacked 50
 * pixels apart. Opening it shows the options bar. Resuming, by button or Escape, hides the bar,
 * which also applies any tutorial reset, and asks Level to hide the pause menu. Restart and quit
 * close the level's statistics before loading their scene.
 */
using UnityEngine;

public class PauseMenu : BaseMenu {
	public Texture2D resumeUp;
	public Texture2D resumeOver;
	public Texture2D resumeDown;
	
	public Texture2D quitUp;
	public Texture2D quitOver;
	public Texture2D quitDown;
	
	public Texture2D restartUp;
	public Texture2D restartOver;
	public Texture2D restartDown;
	
	public Texture2D background;
	
	private MenuButton resume;
	private MenuButton quit;
	private MenuButton restart;
	
	void Start() {
		OptionsMenu m = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		if(m != null) {
			m.SetVisible();
		}
		resume = new MenuButton(resumeUp, resumeOver, resumeDown);
		quit = new MenuButton(quitUp, quitOver, quitDown);
		restart = new MenuButton(restartUp, restartOver, restartDown);
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ResumeCommand();
		}
	}
	
	void OnGUI() {
		float centerX = Screen.width * 0.5f;
		float centerY = Screen.height * 0.5f;
		
		Matrix4x4 prevMatrix = GUI.matrix;
		Matrix4x4 translationMatrix = Matrix4x4.identity;
		// The translation moves the GUI origin to the screen centre, so the drawing below uses
		// offsets from the centre.
		translationMatrix.m03 = centerX;
		translationMatrix.m13 = centerY;
		GUI.matrix = translationMatrix;
		
		// The background is drawn centred on that origin.
		GUI.DrawTexture(new Rect(-background.width/2f, -background.height/2f, background.width, background.height), background);
		
		if (resume.Draw(0.0f, -50.0f)) {
			Click();
			ResumeCommand();
		}
		if (restart.Draw(0.0f, 0.0f)) {
			Click();
			RestartCommand();
		}
		if (quit.Draw(0.0f, 50.0f)) {
			Click();
			QuitCommand();
		}
		
		// The matrix is restored, so GUI drawn later is not shifted.
		GUI.matrix = prevMatrix;
	}
	
	private void QuitCommand() {
		// Statistics are ended before the scene load replaces this level.
		Statistics.EndLevel();
		Application.LoadLevel("mainMenu");
	}
	
	private void RestartCommand() {
		Statistics.EndLevel();
		Application.LoadLevel("main");
	}
	
	public void ResumeCommand() {
		OptionsMenu m = GameObject.Find("OptionsMenu").GetComponent<OptionsMenu>();
		if(m != null) {
			m.SetInvisible();
		}
		Level.HidePauseMenu();
	}
}
