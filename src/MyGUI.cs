using UnityEngine;

/// <summary>
/// GUI calls with the game's touches: labels with a black outline.
/// </summary>
public static class MyGUI
{
    /// <summary>
    /// fOutline > 0 draws two black copies offset by -fOutline and +fOutline behind the text.
    /// </summary>
    public static void Label(Rect r, string text, GUIStyle style, float fOutline = 0f)
    {
        if (fOutline > 0f)
        {
            Color old = GUI.color;
            GUI.color = Color.black;
            GUI.Label(new Rect(r.x - fOutline, r.y - fOutline, r.width, r.height), text, style);
            GUI.Label(new Rect(r.x + fOutline, r.y + fOutline, r.width, r.height), text, style);
            GUI.color = old;
        }
        GUI.Label(r, text, style);
    }

    public static bool Button(Rect r, string text, GUIStyle style)
    {
        return GUI.Button(r, text, style);
    }
}
