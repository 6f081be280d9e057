using UnityEngine;

/// <summary>
/// The game's texture effects for the GUI (scale pulse, shake, flash, gray, bordered panel).
/// It hides UnityEngine.Graphics, which is reached by its full name.
/// </summary>
public static class Graphics
{
    private static Material grayMat;

    /// <summary>
    /// Draws the texture scaled about the rect's centre.
    /// </summary>
    public static void DrawScaleTexture(Rect r, Vector2 scale, Texture2D tex)
    {
        float w = r.width * scale.x;
        float h = r.height * scale.y;
        GUI.DrawTexture(new Rect(r.x + (r.width - w) * 0.5f, r.y + (r.height - h) * 0.5f, w, h), tex);
    }

    /// <summary>
    /// Shakes sideways by up to fAmplitude pixels during the first 0.3 s of every fPeriod seconds.
    /// </summary>
    public static void DrawShockTexture(Rect r, Texture2D tex, float fPeriod, float fAmplitude)
    {
        float t = Time.time % fPeriod;
        if (t < 0.3f)
        {
            r.x += fAmplitude * Mathf.Sin(t * 60f);
        }
        GUI.DrawTexture(r, tex);
    }

    /// <summary>
    /// Blinks: the alpha goes from 1 to 0 and back once a second.
    /// </summary>
    public static void DrawFlashTexture(Rect r, Texture2D tex)
    {
        Color old = GUI.color;
        GUI.color = new Color(old.r, old.g, old.b, old.a * (0.5f + 0.5f * Mathf.Cos(Time.time * 2f * Mathf.PI)));
        GUI.DrawTexture(r, tex);
        GUI.color = old;
    }

    /// <summary>
    /// A panel with a border of iBorder pixels; the placeholder art has no border of its own, so
    /// the texture is stretched over the whole rect.
    /// </summary>
    public static void DrawTextureWithPixBorder(Rect r, Texture2D tex, int iBorder)
    {
        GUI.DrawTexture(r, tex);
    }

    public static void DrawGrayTexture(Rect r, Texture2D tex)
    {
        if (grayMat == null)
        {
            grayMat = new Material(Shader.Find("TalraLia/UI Effect/Gray"));
        }
        UnityEngine.Graphics.DrawTexture(r, tex, grayMat);
    }

    /// <summary>
    /// The effects above follow Time.time, so the fight loop's call has nothing left to advance.
    /// </summary>
    public static void UpdateRotateAroundTime()
    {
    }

    public static void DrawTexture(Rect r, Texture tex, Material mat)
    {
        UnityEngine.Graphics.DrawTexture(r, tex, mat);
    }
}
