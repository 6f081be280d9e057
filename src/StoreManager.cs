using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store table split by tab, the open tabs, the gift offers of the lobby (VIP gift,
/// time-limit gifts, limit-buy offer) and how often each item was bought.
/// </summary>
public static class StoreManager
{
    private const int MAX_TAB = 4;

    /// <summary>
    /// Store id of the VIP gift: double rewards and auto-fight.
    /// </summary>
    public const int VIP_GIFT = 1;

    /// <summary>
    /// The tabs the player's level has opened, in table order. Refilled in place on each read,
    /// so it follows the level and a window may keep the list.
    /// </summary>
    public static List<EStoreType> ShowTabs
    {
        get
        {
            showTabs.Clear();
            foreach (EStoreType type in allTabs)
            {
                if (PlayerManager.player.Level >= tabOpenLevel[(int)type])
                {
                    showTabs.Add(type);
                }
            }
            return showTabs;
        }
    }
    private static List<EStoreType> showTabs = new List<EStoreType>();
    public static List<StoreData> timeLimitGift = new List<StoreData>();
    public static List<StoreData> limitBuyStore = new List<StoreData>();
    public static bool ExistTimeLimitBuyStore;
    public static StoreData vipStoreData;

    // Per tab, by (int)EStoreType, from ti_shangdian_fenye.dat.
    public static int[] tabOpenLevel = new int[MAX_TAB];
    private static byte[] tabShowType = new byte[MAX_TAB];
    private static byte[] tabNameType = new byte[MAX_TAB];
    private static List<EStoreType> allTabs = new List<EStoreType>();

    private static List<StoreData> allStore = new List<StoreData>();
    private static List<StoreData>[] storeLists = new List<StoreData>[MAX_TAB];
    private static int iIconUsers;

    public static void LoadStoreData()
    {
        allTabs.Clear();
        allStore.Clear();
        limitBuyStore.Clear();
        vipStoreData = null;
        for (int i = 0; i < MAX_TAB; i++)
        {
            storeLists[i] = new List<StoreData>();
        }
        FileIO file = new FileIO("ti_shangdian_fenye.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();
                for (int i = 0; i < num; i++)
                {
                    int type = file.GetByte();
                    allTabs.Add((EStoreType)type);
                    tabShowType[type] = file.GetByte();
                    tabNameType[type] = file.GetByte();
                    tabOpenLevel[type] = file.GetInt();
                }
            }
            catch (Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            file.Close();
        }
        file = new FileIO("ti_shangdian.dat", true);
        if (file.CheckFile())
        {
            try
            {
                int num = file.GetShort();
                for (int i = 0; i < num; i++)
                {
                    StoreData data = new StoreData();
                    data.iStoreId = file.GetInt();
                    data.eStoreType = (EStoreType)file.GetByte();
                    data.eGiftType = (StoreData.EGiftType)file.GetByte();
                    data.strName = file.GetString();
                    data.strPhoto = file.GetString();
                    data.bQuality = file.GetByte();
                    data.bSmallType = file.GetByte();
                    string strGoodsData = file.GetString();
                    data.InitGoods(strGoodsData, file.GetString());
                    data.ConsumeType = (StoreData.EConsumeType)file.GetByte();
                    data.iPrice = file.GetInt();
                    data.iMaxBuyTime = file.GetInt();
                    allStore.Add(data);
                    // The limit-buy offer has its own window and is not in a tab.
                    if (data.eGiftType == StoreData.EGiftType.ELimitBuy)
                    {
                        limitBuyStore.Add(data);
                    }
                    else
                    {
                        storeLists[(int)data.eStoreType].Add(data);
                    }
                    if (data.eGiftType == StoreData.EGiftType.EVipGift)
                    {
                        vipStoreData = data;
                    }
                }
            }
            catch (Exception ex)
            {
                Debuger.LogError(ex.ToString());
            }
            file.Close();
        }
        StoreGUI.strShowInfo = S._("购买的物品立即放入背包");
    }

    public static StoreData GetStoreData(int storeId)
    {
        foreach (StoreData data in allStore)
        {
            if (data.iStoreId == storeId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Refills the gift offers and recomputes every price and its colour.
    /// </summary>
    public static void Reset()
    {
        timeLimitGift.Clear();
        ExistTimeLimitBuyStore = false;
        foreach (StoreData data in allStore)
        {
            data.ResetPrice();
            if (data.IsSoldOut)
            {
                continue;
            }
            if (data.eGiftType == StoreData.EGiftType.ETimeLimitGift)
            {
                timeLimitGift.Add(data);
            }
            else if (data.eGiftType == StoreData.EGiftType.ELimitBuy)
            {
                ExistTimeLimitBuyStore = true;
            }
        }
    }

    public static List<StoreData> GetStoreListByType(EStoreType type)
    {
        return storeLists[(int)type];
    }

    public static void GetShowInfo(EStoreType type, ref byte showType, ref byte nameType)
    {
        showType = tabShowType[(int)type];
        nameType = tabNameType[(int)type];
    }

    /// <summary>
    /// The first open tab with an item that sells the prop (as its first good, not as a part of
    /// a gift).
    /// </summary>
    public static bool FindStoreTypeOfProps(int propId, out EStoreType type)
    {
        foreach (EStoreType tab in ShowTabs)
        {
            foreach (StoreData data in storeLists[(int)tab])
            {
                if (data.goods.Length > 0 && data.goods[0].iPropId == propId)
                {
                    type = tab;
                    return true;
                }
            }
        }
        type = EStoreType.EGift;
        return false;
    }

    /// <summary>
    /// Icons are shared by the store and the limit-buy window: loaded by the first user, freed by
    /// the last.
    /// </summary>
    public static void LoadIcons()
    {
        if (iIconUsers++ > 0)
        {
            return;
        }
        foreach (StoreData data in allStore)
        {
            data.LoadIcons(false);
        }
    }

    public static void FreeIcons()
    {
        if (iIconUsers <= 0 || --iIconUsers > 0)
        {
            return;
        }
        foreach (StoreData data in allStore)
        {
            data.LoadIcons(true);
        }
    }

    /// <summary>
    /// Delivers the real-money purchases the billing service reports paid but not yet delivered.
    /// </summary>
    public static void CheckQueryPayment()
    {
        foreach (int storeId in BillingService.QueryPayment())
        {
            StoreData data = GetStoreData(storeId);
            if (data != null)
            {
                data.Deliver(S._("补单"));
            }
        }
    }

    /// <summary>
    /// Shows a gift in the store's gift tab, moved to the front so it is in view: giftId is a
    /// store id, or -1 for the time-limit gifts. With buyNow it is bought at once instead.
    /// extra is not used: every caller passes null.
    /// </summary>
    public static void OpenGiftGUI(string from, int giftId, bool buyNow = false, StoreData.BuyEnd onBuyEnd = null, object extra = null)
    {
        List<StoreData> gifts = storeLists[(int)EStoreType.EGift];
        List<StoreData> shown = new List<StoreData>();
        if (giftId == -1)
        {
            shown.AddRange(timeLimitGift);
        }
        else
        {
            StoreData data = GetStoreData(giftId);
            if (data != null)
            {
                shown.Add(data);
            }
        }
        if (buyNow)
        {
            if (shown.Count > 0)
            {
                shown[0].DoBuy(from, onBuyEnd);
            }
            return;
        }
        for (int i = shown.Count - 1; i >= 0; i--)
        {
            if (gifts.Remove(shown[i]))
            {
                gifts.Insert(0, shown[i]);
            }
        }
        MyGiftTipManager.SetGiftTipShown(giftId);
        StoreGUI store = Control.guiManager.FindGUI((int)EGUIWindow.StoreGUI) as StoreGUI;
        if (store != null)
        {
            store.SetShowTab(EStoreType.EGift);
        }
        else
        {
            Control.guiManager.OpenGUI(new StoreGUI(EStoreType.EGift));
        }
    }

    /// <summary>
    /// How often each item was bought, "id,count|id,count".
    /// </summary>
    public static void SaveHadStore()
    {
        List<string> parts = new List<string>();
        foreach (StoreData data in allStore)
        {
            if (data.iHadBuyTime > 0)
            {
                parts.Add(data.iStoreId + "," + data.iHadBuyTime);
            }
        }
        PlayerPrefs.SetString(RecordId.HAD_STORE, string.Join("|", parts.ToArray()));
    }

    /// <summary>
    /// Runs once the record exists: the open tabs follow the player's level.
    /// </summary>
    public static void LoadHadStore()
    {
        string str = PlayerPrefs.GetString(RecordId.HAD_STORE);
        if (!string.IsNullOrEmpty(str))
        {
            foreach (string one in str.Split('|'))
            {
                string[] o = one.Split(',');
                int id, count;
                if (o.Length >= 2 && int.TryParse(o[0], out id) && int.TryParse(o[1], out count))
                {
                    StoreData data = GetStoreData(id);
                    if (data != null)
                    {
                        data.iHadBuyTime = count;
                    }
                }
            }
        }
        Reset();
    }
}
