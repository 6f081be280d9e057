using UnityEngine;

/// <summary>
/// One stack of an item: a reward, a drop or a row of the props table (ti_daoju.dat). The id
/// says whose item it is (see PropsManager.HandleGetProps).
/// </summary>
public class Props
{
    public int iTempleteId;
    public int iCurrStack;
    public int iQuality;
    public string strName = string.Empty;
    public string strDes = string.Empty;
    public string strIcon = string.Empty;
    public Texture2D icon;

    public Props()
    {
    }

    /// <summary>
    /// A stack of count items of that id, with the name, icon and quality of its table row.
    /// </summary>
    public Props(int propId, int count)
    {
        iTempleteId = propId;
        iCurrStack = count;
        Props data = PropsManager.GetPropsData(propId);
        if (data != null)
        {
            iQuality = data.iQuality;
            strName = data.strName;
            strDes = data.strDes;
            strIcon = data.strIcon;
        }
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
}
