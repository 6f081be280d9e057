/*
 * Builds each shared button skin once, when the class is first used. Make loads a texture for the
 * normal state and the same name with "_down" for the pressed state. Both states get white,
 * centred text in the common font at the scaled size 22, so a new skin is one more line naming a
 * style and its texture.
 */
using UnityEngine;

/// <summary>
/// Shared button skins: a normal and a pressed background, and centred white text.
/// </summary>
public static class CommonStyle
{
    public static GUIStyle closeBtnStyle = Make("closeBtnStyle", "btn_close");
    public static GUIStyle orangeSquareBtnStyle = Make("orangeSquareBtnStyle", "btn_orange_square");
    public static GUIStyle bigGreenSquareBtnStyle = Make("bigGreenSquareBtnStyle", "btn_big_green_square");
    public static GUIStyle bigGrayBtnStyle = Make("bigGrayBtnStyle", "btn_big_gray");
    public static GUIStyle greenSquareBtnStyle = Make("greenSquareBtnStyle", "btn_green_square");
    public static GUIStyle rightPageBtnStyle = Make("rightPageBtnStyle", "btn_page_right");
    public static GUIStyle leftPageBtnStyle = Make("leftPageBtnStyle", "btn_page_left");
    public static GUIStyle blueCircleBtnStyle = Make("blueCircleBtnStyle", "btn_blue_circle");
    public static GUIStyle pauseBtnStyle = Make("pauseBtnStyle", "btn_pause");

    /// <summary>
    /// strName only names the style, while strTex is the texture base: "btn_close" loads
    /// "btn_close" and "btn_close_down".
    /// </summary>
    private static GUIStyle Make(string strName, string strTex)
    {
        GUIStyle style = new GUIStyle();
        style.name = strName;
        style.normal.background = Resource.LoadUI(strTex, typeof(Texture2D)) as Texture2D;
        style.active.background = Resource.LoadUI(strTex + "_down", typeof(Texture2D)) as Texture2D;
        style.font = CommonFont.commonFont;
        style.fontSize = CommonFont.Size22;
        style.alignment = TextAnchor.MiddleCenter;
        style.normal.textColor = new Color(1f, 1f, 1f, 1f);
        style.active.textColor = new Color(1f, 1f, 1f, 1f);
        return style;
    }
}
