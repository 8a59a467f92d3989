/*
 * An image button with up, hover and down backgrounds, sized to the up texture; Draw centres it on
 * the given point and returns true on the frame it is clicked.
 */
using UnityEngine;

public class MenuButton {
	private GUIStyle style;
	
	public MenuButton(Texture2D up, Texture2D over, Texture2D down) {
		style = new GUIStyle();
		style.normal.background = up;
		style.hover.background = over;
		style.active.background = down;
		style.fixedWidth = up.width;
		style.fixedHeight = up.height;
	}
	
	public bool Draw(float x, float y) {
		Rect rect = new Rect(x-style.fixedWidth/2f, y-style.fixedHeight/2f, style.fixedWidth, style.fixedHeight);
		if (GUI.Button(rect, string.Empty, style)) {
			return true;
		}
		return false;
	}
}
