/*
 * Parses one screen's layout file into its size, origin, rects and blank named textures, all in
 * the constructor. Sparse indices from the file become arrays sized by the highest index. The
 * origin is settled last because centring needs the parsed size. Free destroys the textures the
 * constructor created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// One screen's layout, read from res/gui/&lt;name&gt;.txt: window size and origin, rects relative
/// to the origin, and named image placeholders. Lines: "size w h", "origin x y",
/// "rect i x y w h", "image i name"; '#' starts a comment.
/// </summary>
public class GUIResource
{
    public float width;
    public float height;
    public float ox;
    public float oy;
    public Rect[] rects;
    public Texture2D[] images;

    /// <summary>
    /// An origin of -1 takes the file's origin, or centres the window when the file has none.
    /// bScale multiplies the layout by Utils.scaleX/scaleY; bKeep is unused.
    /// </summary>
    public GUIResource(string strName, bool bScale = true, int iOriginX = -1, int iOriginY = -1, bool bKeep = false)
    {
        // Scaling applies to the file's size, origin and rects, but not to an origin the caller
        // passes in.
        float sx = bScale ? Utils.scaleX : 1f;
        float sy = bScale ? Utils.scaleY : 1f;
        Dictionary<int, Rect> rectMap = new Dictionary<int, Rect>();
        Dictionary<int, string> imageMap = new Dictionary<int, string>();
        // -1 means the file had no origin line; because the test below is >= 0, a negative origin
        // in the file also counts as none.
        float fileX = -1;
        float fileY = -1;

        string strPath = Path.Combine(AppContext.BaseDirectory, "res", "gui", strName + ".txt");
        if (!File.Exists(strPath))
        {
            Debuger.LogError("GUIResource: no layout " + strPath);
        }
        else
        {
            foreach (string line in File.ReadAllLines(strPath))
            {
                string strLine = line;
                int iComment = strLine.IndexOf('#');
                if (iComment >= 0)
                {
                    strLine = strLine.Substring(0, iComment);
                }
                // Null separators with RemoveEmptyEntries split on any run of whitespace, so tabs
                // and repeated spaces both work.
                string[] f = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                {
                    continue;
                }
                // Unknown keywords are ignored; a known keyword with too few fields throws out of
                // the constructor.
                switch (f[0])
                {
                    case "size":
                        width = Num(f[1]) * sx;
                        height = Num(f[2]) * sy;
                        break;
                    case "origin":
                        fileX = Num(f[1]) * sx;
                        fileY = Num(f[2]) * sy;
                        break;
                    case "rect":
                        // A repeated index overwrites the earlier line's rect.
                        rectMap[int.Parse(f[1])] = new Rect(Num(f[2]) * sx, Num(f[3]) * sy, Num(f[4]) * sx, Num(f[5]) * sy);
                        break;
                    case "image":
                        imageMap[int.Parse(f[1])] = f[2];
                        break;
                }
            }
        }

        // Length is highest index plus one, and gaps keep an all-zero Rect; rects 0 and 3 give
        // length 4.
        rects = new Rect[Count(rectMap.Keys)];
        foreach (KeyValuePair<int, Rect> kv in rectMap)
        {
            rects[kv.Key] = kv.Value;
        }
        images = new Texture2D[Count(imageMap.Keys)];
        foreach (KeyValuePair<int, string> kv in imageMap)
        {
            // Each placeholder takes the size of the rect with the same index, or 1 by 1 without
            // one, so rects must be filled first.
            images[kv.Key] = new Texture2D((int)rectWidth(kv.Key), (int)rectHeight(kv.Key));
            images[kv.Key].name = kv.Value;
        }

        // Caller origin wins, then the file's, then centring: screen width 960 and width 400 give
        // ox 280.
        ox = iOriginX >= 0 ? iOriginX : (fileX >= 0 ? fileX : (Screen.width - width) * 0.5f);
        oy = iOriginY >= 0 ? iOriginY : (fileY >= 0 ? fileY : (Screen.height - height) * 0.5f);
    }

    public void Free()
    {
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i] != null)
            {
                UnityEngine.Object.Destroy(images[i]);
                // Nulling the slot lets a second Free skip it.
                images[i] = null;
            }
        }
    }

    private float rectWidth(int i)
    {
        return i < rects.Length && rects[i].width > 0 ? rects[i].width : 1;
    }

    private float rectHeight(int i)
    {
        return i < rects.Length && rects[i].height > 0 ? rects[i].height : 1;
    }

    private static int Count(IEnumerable<int> keys)
    {
        int iMax = -1;
        foreach (int k in keys)
        {
            iMax = Math.Max(iMax, k);
        }
        // No keys give -1 + 1, an empty array.
        return iMax + 1;
    }

    private static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
