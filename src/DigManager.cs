using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挖宝：每天有免费次数，用完后花元宝；奖品从奖励表按概率抽取，十连挖另送一件物品
/// </summary>
public static class DigManager
{
    public const int ONE_DIG_REWARD = 1401;
    public const int TEN_DIG_REWARD = 1402;
    public const int TEN_DIG_PRESENT = 1403;
    public const int TEN_DIG_COUNT = 10;

    public static string strOneDigTex = "ui_wabao_yici";
    public static string strTenDigTex = "ui_wabao_shici";

    /// <summary>
    /// 今天已挖的次数（免费与花钱的都算）
    /// </summary>
    public static int iOneDigTime;
    public static int iFreeOneDigTime = 1;
    public static int iOneDigPrice = 20;
    public static int iTenDigTime;
    public static int iFreeTenDigTime = 0;
    public static int iTenDigPrice = 180;

    /// <summary>
    /// The day the counters belong to, as yyyy-MM-dd.
    /// </summary>
    public static string strDigDay = string.Empty;

    private static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// A new day starts the counters again.
    /// </summary>
    private static void CheckDay()
    {
        if (strDigDay != Today())
        {
            strDigDay = Today();
            iOneDigTime = 0;
            iTenDigTime = 0;
        }
    }

    /// <summary>
    /// Takes the price in ingots; with too few nothing is taken and the player is told.
    /// </summary>
    private static bool PayIngot(int price)
    {
        Record record = PlayerManager.currRecord;
        if (record.Ingot < price)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(2f, S._("元宝不足"), false, null));
            return false;
        }
        record.Ingot -= price;
        record.iUsedIngot += price;
        return true;
    }

    public static void OneDig()
    {
        CheckDay();
        if (iOneDigTime >= iFreeOneDigTime && !PayIngot(iOneDigPrice))
        {
            return;
        }
        iOneDigTime++;
        Goods goods = RewardManager.GetRewardInfo(ONE_DIG_REWARD).GetOneGoods();
        RewardManager.CheckDayMiisionCondition(DayMissionType.EDig);
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EDig);

        OneDigAwardGUI gui = Control.guiManager.FindGUI((int)EGUIWindow.EWdt_OneDigAwardGUI) as OneDigAwardGUI;
        if (gui != null)
        {
            gui.ResetGoods(goods);
        }
        else
        {
            Control.guiManager.OpenGUI(new OneDigAwardGUI(goods));
        }
    }

    public static void TenDig()
    {
        CheckDay();
        if (iTenDigTime >= iFreeTenDigTime && !PayIngot(iTenDigPrice))
        {
            return;
        }
        RewardInfo info = RewardManager.GetRewardInfo(TEN_DIG_REWARD);
        Goods[] awards = new Goods[TEN_DIG_COUNT];
        for (int i = 0; i < awards.Length; i++)
        {
            awards[i] = info.GetOneGoods();
        }
        // The present shown before this dig is the one given; the next dig shows the next one.
        Goods present = GetTenDigPresent();
        iTenDigTime++;
        RewardManager.CheckDayMiisionCondition(DayMissionType.EDig, TEN_DIG_COUNT);
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EDig, TEN_DIG_COUNT);

        TenDigAwardGUI gui = Control.guiManager.FindGUI((int)GUIID.TENDIG_AWARD_GUI) as TenDigAwardGUI;
        if (gui != null)
        {
            gui.ResetGoods(awards, present);
        }
        else
        {
            Control.guiManager.OpenGUI(new TenDigAwardGUI(awards, present));
        }

        DigGUI digGUI = Control.guiManager.FindGUI((int)EGUIWindow.DigGUI) as DigGUI;
        if (digGUI != null)
        {
            digGUI.ModifyTenDigPresent();
        }
    }

    /// <summary>
    /// The present turns through the filled slots of its reward, one step a ten-dig of the day.
    /// Each call gives a new Goods, so every screen loads and frees its own icon.
    /// </summary>
    public static Goods GetTenDigPresent()
    {
        CheckDay();
        RewardInfo info = RewardManager.GetRewardInfo(TEN_DIG_PRESENT);
        if (info == null)
        {
            return null;
        }
        List<AwardItem> items = new List<AwardItem>();
        for (int i = 0; i < info.allAwardItems.Length; i++)
        {
            if (info.allAwardItems[i].iPropId > 0)
            {
                items.Add(info.allAwardItems[i]);
            }
        }
        if (items.Count == 0)
        {
            return null;
        }
        AwardItem item = items[iTenDigTime % items.Count];
        return new Goods(item.iPropId, item.iCount);
    }

    /// <summary>
    /// Saved as "day|one digs|ten digs", e.g. "2024-05-01|3|1".
    /// </summary>
    public static void SaveDigState()
    {
        PlayerPrefs.SetString(RecordId.DIG_STATE, string.Format("{0}|{1}|{2}", strDigDay, iOneDigTime, iTenDigTime));
    }

    /// <summary>
    /// Counters of another day, or a malformed entry, start at 0.
    /// </summary>
    public static void LoadDigState()
    {
        strDigDay = string.Empty;
        iOneDigTime = 0;
        iTenDigTime = 0;
        string[] strs = PlayerPrefs.GetString(RecordId.DIG_STATE).Split('|');
        int one, ten;
        if (strs.Length >= 3 && int.TryParse(strs[1], out one) && int.TryParse(strs[2], out ten))
        {
            strDigDay = strs[0];
            iOneDigTime = one;
            iTenDigTime = ten;
        }
        CheckDay();
    }
}
