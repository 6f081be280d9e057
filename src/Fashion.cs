using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时装: one fashion of the fashion table, with whether the player owns and wears it.
/// </summary>
public class Fashion
{
    public int iId;
    public EFashionType eType;
    public string strName;
    public string strIcon;
    public bool isDefault;
    public List<AffectAttr> attrs = new List<AffectAttr>();
    public bool isOwned;
    public bool isWorn;
    public Texture2D texIcon;

    /// <summary>
    /// The attributes as shown, e.g. "攻击+20 生命+100".
    /// </summary>
    public string GetAttrText()
    {
        string str = string.Empty;
        foreach (AffectAttr attr in attrs)
        {
            if (str != string.Empty)
                str += " ";
            str += string.Format("{0}+{1}", FashionManagr.GetAttrName(attr.eAttrType), attr.AffectValue);
        }
        return str;
    }
}

/// <summary>
/// The three fashion slots; each is worn once.
/// </summary>
public enum EFashionType
{
    EHead = 0,
    ECloth = 1,
    EWeapon = 2,
}
