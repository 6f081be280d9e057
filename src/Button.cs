using UnityEngine;

/// <summary>
/// A fight button polled from Update rather than OnGUI: it fires on the press inside its rect and,
/// when bRepeat, again every frame it stays held there. The pressed texture shows while held.
/// </summary>
public class Button
{
    private Texture2D normalTex;
    private Texture2D pressedTex;
    private bool bRepeat;
    private bool isPressed;

    public Button(int id, Texture2D normal, Texture2D pressed, bool bRepeat)
    {
        normalTex = normal;
        pressedTex = pressed;
        this.bRepeat = bRepeat;
    }

    public bool Update(Rect r)
    {
        InputManager input = Control.inputManager;
        bool isInside = r.Contains(input.ScaledScreenMousePosition);
        if (input.GetMouseButtonDown(0) && isInside)
        {
            isPressed = true;
            return true;
        }
        isPressed = isPressed && isInside && input.GetMouseButton(0);
        return isPressed && bRepeat;
    }

    public void Draw(Rect r, string text)
    {
        Texture2D tex = isPressed ? pressedTex : normalTex;
        if (tex != null)
        {
            GUI.DrawTexture(r, tex);
        }
        if (text != string.Empty)
        {
            GUI.Label(r, text, CommonText.str20middleStyles[0]);
        }
    }

    public void Free()
    {
        normalTex = null;
        pressedTex = null;
    }
}
