using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A good that can be handed to the player: NeedCount items of iPropId (store goods, dig
/// results, login rewards). Name, icon and quality come from the props table.
/// </summary>
public class Goods
{
    public int iPropId;
    public int NeedCount;
    public string strName = string.Empty;
    public byte bQuality;
    public string strDes = string.Empty;
    public string strIcon = string.Empty;
    public Texture2D icon;

    public Goods(int propId, int count)
    {
        iPropId = propId;
        NeedCount = count;
        Props data = PropsManager.GetPropsData(propId);
        if (data != null)
        {
            strName = data.strName;
            bQuality = (byte)data.iQuality;
            strDes = data.strDes;
            strIcon = data.strIcon;
        }
    }

    /// <summary>
    /// Reads goods written "id:count,id:count" (the form of the store and reward tables); an
    /// empty text or "0" gives an empty array.
    /// </summary>
    public static Goods[] Parse(string str)
    {
        List<Goods> list = new List<Goods>();
        if (!string.IsNullOrEmpty(str) && str != "0")
        {
            foreach (string one in str.Split(','))
            {
                string[] parts = one.Split(':');
                list.Add(new Goods(int.Parse(parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 1));
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// LoadIcon(true) releases the icon an earlier LoadIcon() loaded; calls come in pairs.
    /// </summary>
    public void LoadIcon(bool free = false)
    {
        if (free)
        {
            if (icon != null)
            {
                Resource.FreeIcon(strIcon);
                icon = null;
            }
        }
        else if (icon == null)
        {
            icon = Resource.GetIcon(strIcon, 60, 60, false, false);
        }
    }

    /// <summary>
    /// Grants count times NeedCount of the good. The bool is not used: every caller passes false.
    /// </summary>
    public void HandleGetGoods(ref Props[] props, int count, bool bTips)
    {
        PropsManager.HandleGetProps(ref props, iPropId, NeedCount * count, bTips, string.Empty, 1);
    }
}
