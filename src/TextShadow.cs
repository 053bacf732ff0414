/*
 * Draws GUI labels with a black copy offset one pixel right and down. The copy is drawn first so
 * the label covers it.
 */
using UnityEngine;

public class TextShadow {
    
    public static void DrawShadow(Rect rect, string label, GUIStyle guiStyle)
    {
        Color backupColor = GUI.color;
        GUI.color = Color.black;
        GUI.Label(new Rect(rect.x + 1f, rect.y + 1f, rect.width, rect.height), label, guiStyle);
        GUI.color = backupColor;
    }

    public static void DrawShadowLabel(Rect rect, string label, GUIStyle guiStyle)
    {
        DrawShadow(rect, label, guiStyle);
        GUI.Label(rect, label, guiStyle);
    }
	
	public static void DrawShadowLabelColored(Rect rect, string label, GUIStyle guiStyle, Color color)
    {
        DrawShadow(rect, label, guiStyle);
		GUI.color = color;
        GUI.Label(rect, label, guiStyle);
		// Resets the colour to white rather than to the colour set before the call.
		GUI.color = Color.white;
    }

}
