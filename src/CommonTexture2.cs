using UnityEngine;

/// <summary>
/// Shared textures: the tip background, the quality backgrounds (one per ePropsColor), the five
/// dig animation frames and the currency icons indexed by StoreData.EConsumeType.
/// </summary>
public static class CommonTexture2
{
    public static Texture2D TipsInfoBG = Load("ui_tips_bg");
    public static Texture2D[] PropsColorBGSquare = LoadAll("ui_quality_bg_", 5);
    public static Texture2D[] DigShowTexs = LoadAll("ui_dig_show_", 5);
    public static Texture2D[] EconomicIcon = LoadAll("ui_money_icon_", 6);

    private static Texture2D Load(string strName)
    {
        return Resource.LoadUI(strName, typeof(Texture2D)) as Texture2D;
    }

    private static Texture2D[] LoadAll(string strPrefix, int iCount)
    {
        Texture2D[] texs = new Texture2D[iCount];
        for (int i = 0; i < iCount; i++)
        {
            texs[i] = Load(strPrefix + i);
        }
        return texs;
    }
}
