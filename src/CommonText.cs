using UnityEngine;

/// <summary>
/// Shared label styles, named str{size}{alignment}Styles; each array holds one style a text
/// colour, indexed like textColors (the first five are the item quality colours).
/// </summary>
public static class CommonText
{
    public static Color[] textColors =
    {
        new Color(1f, 1f, 1f, 1f),          // 0 white quality
        new Color(0.3f, 0.9f, 0.3f, 1f),    // 1 green quality
        new Color(1f, 0.6f, 0.1f, 1f),      // 2 orange quality
        new Color(0.75f, 0.4f, 1f, 1f),     // 3 purple quality
        new Color(1f, 0.25f, 0.25f, 1f),    // 4 red quality
        new Color(1f, 1f, 0.4f, 1f),        // 5 yellow
        new Color(0.6f, 0.6f, 0.6f, 1f),    // 6 gray
        new Color(0f, 0f, 0f, 1f),          // 7 black
        new Color(0.3f, 0.6f, 1f, 1f),      // 8 blue
        new Color(0.6f, 0.4f, 0.2f, 1f),    // 9 brown
        new Color(0.6f, 1f, 0.6f, 1f),      // 10 light green
        new Color(1f, 0.84f, 0f, 1f),       // 11 golden
        new Color(1f, 0.6f, 0.8f, 1f),      // 12 pink
        new Color(0.4f, 1f, 1f, 1f),        // 13 cyan
        new Color(0.6f, 0.1f, 0.1f, 1f),    // 14 dark red
        new Color(1f, 0.95f, 0.6f, 1f),     // 15 new-hand light yellow
        new Color(0.98f, 0.92f, 0.8f, 1f),  // 16 beige, the plain text colour
    };

    public static GUIStyle[] str16leftStyles = Styles(16, TextAnchor.MiddleLeft);
    public static GUIStyle[] str16middleStyles = Styles(16, TextAnchor.MiddleCenter);
    public static GUIStyle[] str16rightStyles = Styles(16, TextAnchor.MiddleRight);
    public static GUIStyle[] str18middleStyles = Styles(18, TextAnchor.MiddleCenter);
    public static GUIStyle[] str18rightStyles = Styles(18, TextAnchor.MiddleRight);
    public static GUIStyle[] str20leftStyles = Styles(20, TextAnchor.MiddleLeft);
    public static GUIStyle[] str20lowermiddleStyles = Styles(20, TextAnchor.LowerCenter);
    public static GUIStyle[] str20middleStyles = Styles(20, TextAnchor.MiddleCenter);
    public static GUIStyle[] str20rightStyles = Styles(20, TextAnchor.MiddleRight);
    public static GUIStyle[] str22middleStyles = Styles(22, TextAnchor.MiddleCenter);
    public static GUIStyle[] str24middleStyles = Styles(24, TextAnchor.MiddleCenter);
    public static GUIStyle[] str26middleStyles = Styles(26, TextAnchor.MiddleCenter);
    public static GUIStyle[] str30rightStyles = Styles(30, TextAnchor.MiddleRight);

    private static GUIStyle[] Styles(int iSize, TextAnchor anchor)
    {
        GUIStyle[] styles = new GUIStyle[textColors.Length];
        for (int i = 0; i < styles.Length; i++)
        {
            styles[i] = new GUIStyle();
            styles[i].font = CommonFont.commonFont;
            styles[i].fontSize = (int)(iSize * Utils.scaleY);
            styles[i].alignment = anchor;
            styles[i].wordWrap = true;
            styles[i].normal.textColor = textColors[i];
        }
        return styles;
    }
}

/// <summary>
/// Named indices into CommonText.textColors.
/// </summary>
public enum eTextColor
{
    Golden = 11,
    eTextColor_NewHand = 15,
}

/// <summary>
/// Item qualities, lowest first; from ORANGE up an item counts as rare.
/// </summary>
public enum ePropsColor
{
    WHITE = 0,
    GREEN,
    ORANGE,
    PURPLE,
    RED,
}
