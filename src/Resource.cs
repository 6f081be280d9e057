using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's art: resource names for the table ids, shared icons counted per user, UI textures.
/// The art is not shipped, so each texture is a blank placeholder carrying its name.
/// </summary>
public static class Resource
{
    /// <summary>
    /// The hint on the loading screen of the scene being entered.
    /// </summary>
    public static string curLoadingTips = string.Empty;

    private static Dictionary<string, Texture2D> icons = new Dictionary<string, Texture2D>();
    private static Dictionary<string, int> iconUsers = new Dictionary<string, int>();

    public static string GetResourceName(int id)
    {
        return "res_" + id;
    }

    /// <summary>
    /// Each GetIcon is matched by one FreeIcon; the icon goes when its last user frees it.
    /// </summary>
    public static Texture2D GetIcon(string strName, int w, int h, bool bUnused1, bool bUnused2)
    {
        Texture2D tex;
        if (!icons.TryGetValue(strName, out tex))
        {
            tex = new Texture2D(w, h);
            tex.name = strName;
            icons[strName] = tex;
            iconUsers[strName] = 0;
        }
        iconUsers[strName]++;
        return tex;
    }

    public static void FreeIcon(string strName)
    {
        if (!iconUsers.ContainsKey(strName))
        {
            return;
        }
        if (--iconUsers[strName] <= 0)
        {
            UnityEngine.Object.Destroy(icons[strName]);
            icons.Remove(strName);
            iconUsers.Remove(strName);
        }
    }

    public static UnityEngine.Object LoadUI(string strName, Type type)
    {
        Texture2D tex = new Texture2D(64, 64);
        tex.name = strName;
        return tex;
    }
}
