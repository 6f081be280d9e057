using System.Collections.Generic;
using ComponentEngine;
using UnityEngine;

/// <summary>
/// 时装管理: the fashion table, the fashions owned and the one worn of each kind, and the
/// attributes the worn ones add.
/// </summary>
public static class FashionManagr
{
    public static List<Fashion> allFashion = new List<Fashion>();

    // Both lists hold the worn fashions' attributes: sumAttrList one entry a slot attribute (null
    // for an empty slot) for the shown stats, sumRealAttrList merged per type for the unit.
    public static List<AffectAttr> sumAttrList = new List<AffectAttr>();
    public static List<AffectAttr> sumRealAttrList = new List<AffectAttr>();

    /// <summary>
    /// ti_shizhuang.dat: id, kind (0 head, 1 cloth, 2 weapon), name, icon, default (1: the first
    /// character starts with it worn), attributes "type,value|type,value".
    /// </summary>
    public static void LoadFashionData()
    {
        allFashion.Clear();
        FileIO reader = new FileIO("ti_shizhuang.dat", true);
        if (reader.CheckFile())
        {
            try
            {
                int count = reader.GetShort();
                for (int j = 0; j < count; j++)
                {
                    Fashion f = new Fashion();
                    f.iId = reader.GetInt();
                    f.eType = (EFashionType)reader.GetByte();
                    f.strName = reader.GetString();
                    f.strIcon = reader.GetString();
                    f.isDefault = reader.GetByte() == 1;
                    foreach (string a in reader.GetString().Split('|'))
                    {
                        string[] o = a.Split(',');
                        if (o.Length < 2)
                            continue;
                        f.attrs.Add(new AffectAttr((EnumAttrType)int.Parse(o[0]), int.Parse(o[1])));
                    }
                    f.texIcon = Resource.GetIcon(f.strIcon, 60, 60, false, false);
                    allFashion.Add(f);
                }
            }
            catch (System.Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            reader.Close();
        }
    }

    public static Fashion GetFashion(int id)
    {
        foreach (Fashion f in allFashion)
        {
            if (f.iId == id)
                return f;
        }
        return null;
    }

    public static List<Fashion> GetFashions(EFashionType type)
    {
        List<Fashion> list = new List<Fashion>();
        foreach (Fashion f in allFashion)
        {
            if (f.eType == type)
                list.Add(f);
        }
        return list;
    }

    public static Fashion GetWornFashion(EFashionType type)
    {
        foreach (Fashion f in allFashion)
        {
            if (f.eType == type && f.isWorn)
                return f;
        }
        return null;
    }

    /// <summary>
    /// The first character's fashions: every default one is owned and worn.
    /// </summary>
    public static void CreateRecordFashion()
    {
        foreach (Fashion f in allFashion)
        {
            f.isOwned = f.isDefault;
            f.isWorn = f.isDefault;
        }
    }

    /// <summary>
    /// A fashion id from a reward or the store; owning it twice changes nothing.
    /// </summary>
    public static void HandleGetFashion(int id)
    {
        Fashion f = GetFashion(id);
        if (f == null || f.isOwned)
            return;
        f.isOwned = true;
        CheckAllFashionNeed();
    }

    /// <summary>
    /// Wears an owned fashion in place of the one of its kind, and the stats follow.
    /// </summary>
    public static bool PutOnFashion(int id)
    {
        Fashion f = GetFashion(id);
        if (f == null || !f.isOwned)
            return false;
        foreach (Fashion other in GetFashions(f.eType))
        {
            other.isWorn = false;
        }
        f.isWorn = true;
        Control.playerManager.InitPlayersData();
        CheckAllFashionNeed();
        return true;
    }

    //初始化时装属性
    public static void InitFashionAttr()
    {
        sumAttrList.Clear();
        sumRealAttrList.Clear();
        Dictionary<EnumAttrType, AffectAttr> merged = new Dictionary<EnumAttrType, AffectAttr>();
        foreach (EFashionType type in new EFashionType[] { EFashionType.EHead, EFashionType.ECloth, EFashionType.EWeapon })
        {
            Fashion f = GetWornFashion(type);
            if (f == null)
            {
                sumAttrList.Add(null);
                continue;
            }
            foreach (AffectAttr attr in f.attrs)
            {
                sumAttrList.Add(attr);
                AffectAttr sum;
                if (!merged.TryGetValue(attr.eAttrType, out sum))
                {
                    sum = new AffectAttr(attr.eAttrType, 0);
                    merged.Add(attr.eAttrType, sum);
                    sumRealAttrList.Add(sum);
                }
                sum.AffectValue += attr.AffectValue;
            }
        }
    }

    /// <summary>
    /// Rule: a kind's lobby button is flagged while the player owns a fashion of that kind that
    /// is not worn and would raise the power score over the one worn.
    /// </summary>
    public static void CheckAllFashionNeed()
    {
        MainGUI.ModifySystemState((int)EGUIWindow.EWdt_RoleGUI_Renewal, HasStronger(EFashionType.EHead));
        MainGUI.ModifySystemState((int)EGUIWindow.EWdt_TaskGUI_Renewal, HasStronger(EFashionType.ECloth));
        MainGUI.ModifySystemState((int)EGUIWindow.Open_HorseGui, HasStronger(EFashionType.EWeapon));
    }

    private static bool HasStronger(EFashionType type)
    {
        Fashion worn = GetWornFashion(type);
        float fWorn = worn == null ? 0 : GetScore(worn);
        foreach (Fashion f in GetFashions(type))
        {
            if (f.isOwned && !f.isWorn && GetScore(f) > fWorn)
                return true;
        }
        return false;
    }

    // A fashion's share of the power score: each attribute times its factor.
    private static float GetScore(Fashion f)
    {
        float fScore = 0;
        foreach (AffectAttr attr in f.attrs)
        {
            fScore += attr.AffectValue * Control.playerManager.GetAttrFactor(attr.eAttrType);
        }
        return fScore;
    }

    //保存时装状态: "id,worn|id,worn" of the owned fashions
    public static void SaveFashionState()
    {
        string str = string.Empty;
        foreach (Fashion f in allFashion)
        {
            if (!f.isOwned)
                continue;
            if (str != string.Empty)
                str += "|";
            str += string.Format("{0},{1}", f.iId, f.isWorn ? 1 : 0);
        }
        PlayerPrefs.SetString(RecordId.FASHION_STATE, str);
    }

    /// <summary>
    /// A malformed entry is skipped; the others still load.
    /// </summary>
    public static void LoadFashionState()
    {
        string str = PlayerPrefs.GetString(RecordId.FASHION_STATE);
        if (str == null || str == string.Empty)
            return;
        foreach (Fashion f in allFashion)
        {
            f.isOwned = false;
            f.isWorn = false;
        }
        foreach (string s in str.Split('|'))
        {
            string[] o = s.Split(',');
            if (o.Length < 2)
                continue;
            try
            {
                Fashion f = GetFashion(int.Parse(o[0]));
                if (f == null)
                    continue;
                f.isOwned = true;
                f.isWorn = o[1] == "1" && GetWornFashion(f.eType) == null;
            }
            catch (System.Exception)
            { }
        }
    }

    // Names of the attribute types a fashion may add, by EnumAttrType value (iCurrHp .. iPoFang).
    private static string[] attrNames = { S._("生命"), S._("生命"), S._("怒气"), S._("攻击"), S._("防御"),
        S._("命中"), S._("闪避"), S._("暴击"), S._("韧性"), S._("破防") };

    public static string GetAttrName(EnumAttrType type)
    {
        return (int)type < attrNames.Length ? attrNames[(int)type] : type.ToString();
    }
}
