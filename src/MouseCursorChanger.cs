/*
 * Replaces the system cursor with a texture drawn in OnGUI at the mouse position. Callers pick the
 * texture by item through ChangeCursor, and disabling the component shows the system cursor again.
 */
using UnityEngine;

public class MouseCursorChanger : MonoBehaviour {

	public Texture2D defaultCursor;
	public Texture2D lureCursor;
	public Texture2D bombCursor;
	public Texture2D flagCursor;
	public Texture2D removeCursor;

	public Vector2 defaultCursorOffset; 

	public Texture2D shotgunCursor;

	public Vector2 shotgunCursorOffset; 

	private Inventory.Item currentCursor;


	// Use this for initialization
	void Start () 
	{
		Screen.showCursor = false;
		currentCursor = Inventory.Item.None;
	}
	
	void OnDisable () 
	{
		Screen.showCursor = true;
	}
	
	void OnGUI()
	{	
		// A strongly negative depth draws the cursor above other GUI.
		GUI.depth = -1000;
		
		Texture2D cursorTexture;
		Vector2 offsetTexture;
	
		if(currentCursor == Inventory.Item.Shotgun) {
			cursorTexture = shotgunCursor;
			offsetTexture  = shotgunCursorOffset;
		} else {
			if(currentCursor == Inventory.Item.None) {
				// The None item shows the flag texture; only item kinds not listed here fall back
				// to defaultCursor.
				cursorTexture = flagCursor;
			} else if(currentCursor == Inventory.Item.Landmine) {
				cursorTexture = bombCursor;
			} else if(currentCursor == Inventory.Item.Lure) {
				cursorTexture = lureCursor;
			} else if(currentCursor == Inventory.Item.Remove) {
				cursorTexture = removeCursor;
			} else {
				cursorTexture = defaultCursor;
			}
		
			offsetTexture = defaultCursorOffset;
		}
		
		// GUI y runs downward from the top of the screen, so the mouse y is flipped.
		Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		Vector2 cursorSize = new Vector2(cursorTexture.width, cursorTexture.height);
		
		Vector2 drawOffset = new Vector2(cursorSize.x,  cursorSize.y);
		// Offsets are fractions of texture size: (0.5, 0.5) on a 32x32 texture draws 16 pixels up
		// and left of the mouse, centring the hotspot.
		drawOffset.Scale(offsetTexture);

		GUI.DrawTexture(new Rect(mousePos.x - drawOffset.x, mousePos.y - drawOffset.y, cursorSize.x, cursorSize.y), cursorTexture); 
	}
	
	public void ChangeCursor(Inventory.Item c) {
		currentCursor = c;
	}
}
