using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the props table and the counts of props (ids above 1000) the player holds; every grant
/// goes through HandleGetProps, which hands each id to its owner.
/// </summary>
public static class PropsManager
{
    public const int COINS = 1;
    public const int INGOT = 2;
    public const int EXPERIENCE = 3;
    public const int BOSS_MONEY = 4;
    public const int ATHLETICS_MONEY = 5;

    /// <summary>
    /// Rows of ti_daoju.dat by id: name, icon, quality and description of every item that can be
    /// granted or sold.
    /// </summary>
    static Dictionary<int, Props> allPropsData = new Dictionary<int, Props>();
    static Dictionary<int, int> hadProps = new Dictionary<int, int>();

    /// <summary>
    /// Loads the table and starts with no props held; LoadHadProp then adds the saved ones.
    /// </summary>
    public static void LoadPropsData()
    {
        allPropsData.Clear();
        hadProps.Clear();
        FileIO file = new FileIO("ti_daoju.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();
                for (int i = 0; i < num; i++)
                {
                    Props data = new Props();
                    data.iTempleteId = file.GetInt();
                    data.strName = file.GetString();
                    data.strIcon = file.GetString();
                    data.iQuality = file.GetByte();
                    data.strDes = file.GetString();
                    allPropsData[data.iTempleteId] = data;
                }
            }
            catch (Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            file.Close();
        }
    }

    public static Props GetPropsData(int propId)
    {
        Props data;
        allPropsData.TryGetValue(propId, out data);
        return data;
    }

    public static int GetPropsCount(int propId)
    {
        int count;
        hadProps.TryGetValue(propId, out count);
        return count;
    }

    public static void HandleGetProps(Props prop)
    {
        AddProps(prop.iTempleteId, prop.iCurrStack);
        Control.guiManager.PropModify();
    }

    /// <summary>
    /// Grants count * times of the id (the redeem-code reply, goods). Nothing ever overflows, so
    /// props stays as it is; the bool and the text are not used: every caller passes false and "".
    /// </summary>
    public static void HandleGetProps(ref Props[] props, int propId, int count, bool bTips, string strFrom, int times)
    {
        AddProps(propId, count * times);
        Control.guiManager.PropModify();
    }

    /// <summary>
    /// Below 10 the player's values, 11-19 pets, 21-49 fashions, above 1000 the props kept here.
    /// </summary>
    static void AddProps(int propId, int count)
    {
        Record record = PlayerManager.currRecord;
        switch (propId)
        {
            case COINS:
                record.Coins += count;
                return;
            case INGOT:
                record.Ingot += count;
                return;
            case EXPERIENCE:
                Control.playerManager.ModifyExp(record.doubleExp ? count * 2 : count);
                return;
            case BOSS_MONEY:
                record.BossMoney += count;
                return;
            case ATHLETICS_MONEY:
                record.AthleticsMoney += count;
                return;
        }
        if (propId > 10 && propId < 20)
        {
            PetManager.HandleGetPet(propId);
        }
        else if (propId > 20 && propId < 50)
        {
            FashionManagr.HandleGetFashion(propId);
        }
        else if (propId > 1000)
        {
            hadProps[propId] = GetPropsCount(propId) + count;
        }
        else
        {
            Debuger.LogError("PropsManager: no owner for id " + propId);
        }
    }

    /// <summary>
    /// Takes count of a prop; with fewer held nothing is taken.
    /// </summary>
    public static void HandleUseProps(int propId, int count)
    {
        int had = GetPropsCount(propId);
        if (had < count)
        {
            return;
        }
        hadProps[propId] = had - count;
        Control.guiManager.PropModify();
        // The fight HUD shows how many of a skill's prop are left.
        Control.fightGUI.ResetSkillUseNeed();
    }

    /// <summary>
    /// Sends the player to the store tab that sells the prop, or tells him it is not sold.
    /// </summary>
    public static void HandleToGetProps(int propId, int fromGuiId)
    {
        EStoreType type;
        if (StoreManager.FindStoreTypeOfProps(propId, out type))
        {
            Control.guiManager.OpenGUI(new StoreGUI(type));
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("道具不足"), false, null));
        }
    }

    /// <summary>
    /// Held props as "id,count|id,count", led by the boss and arena money (ids 4 and 5), which
    /// the record's own save does not hold.
    /// </summary>
    public static void SaveHadProp()
    {
        List<string> parts = new List<string>();
        parts.Add(BOSS_MONEY + "," + PlayerManager.currRecord.BossMoney);
        parts.Add(ATHLETICS_MONEY + "," + PlayerManager.currRecord.AthleticsMoney);
        foreach (KeyValuePair<int, int> kvp in hadProps)
        {
            parts.Add(kvp.Key + "," + kvp.Value);
        }
        PlayerPrefs.SetString(RecordId.HAD_PROPS, string.Join("|", parts.ToArray()));
    }

    public static void LoadHadProp()
    {
        string str = PlayerPrefs.GetString(RecordId.HAD_PROPS);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        foreach (string one in str.Split('|'))
        {
            string[] o = one.Split(',');
            int id, count;
            if (o.Length < 2 || !int.TryParse(o[0], out id) || !int.TryParse(o[1], out count))
            {
                continue;
            }
            if (id == BOSS_MONEY)
            {
                PlayerManager.currRecord.BossMoney = count;
            }
            else if (id == ATHLETICS_MONEY)
            {
                PlayerManager.currRecord.AthleticsMoney = count;
            }
            else
            {
                hadProps[id] = count;
            }
        }
    }
}
