using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the store table: what it grants, what it costs, how often it may be bought and
/// the texts and icons the store cards draw.
/// </summary>
public class StoreData
{
    /// <summary>
    /// The price's currency; the value of a game currency indexes CommonTexture2.EconomicIcon.
    /// </summary>
    public enum EConsumeType
    {
        ECoins = 0,
        EIngot = 1,
        EBossMoney = 2,
        EAthleticsMoney = 3,
        EMoney = 4,
    }

    /// <summary>
    /// What kind of offer a row is besides a plain store item.
    /// </summary>
    public enum EGiftType
    {
        ENormal = 0,
        EVipGift = 1,
        ETimeLimitGift = 2,
        ELimitBuy = 3,
    }

    public delegate void BuyEnd(StoreData data);

    public int iStoreId;
    public EStoreType eStoreType;
    public EGiftType eGiftType;
    public string strName;
    public string strPhoto;
    public Texture2D texPhoto;
    public byte bQuality;
    public byte bSmallType;
    public Goods[] goods;
    public Goods[] extraGoods;
    public int iCurrStack;
    public string strGoods = string.Empty;
    public string strExtraGoods = string.Empty;
    public EConsumeType ConsumeType;
    public int iPrice;
    public string strFinalPrice;
    public int iMoneyColor;
    // -1 means no limit.
    public int iMaxBuyTime = -1;
    public int iHadBuyTime;

    public bool IsSoldOut
    {
        get { return iMaxBuyTime != -1 && iHadBuyTime >= iMaxBuyTime; }
    }

    /// <summary>
    /// Builds the texts from the goods: the stack is the first good's count, strExtraGoods lists
    /// the extra goods (string.Empty when there are none).
    /// </summary>
    public void InitGoods(string strGoodsData, string strExtraData)
    {
        goods = Goods.Parse(strGoodsData);
        extraGoods = Goods.Parse(strExtraData);
        iCurrStack = goods.Length > 0 ? goods[0].NeedCount : 0;
        List<string> names = new List<string>();
        foreach (Goods g in extraGoods)
        {
            names.Add(g.strName + "x" + g.NeedCount);
        }
        strExtraGoods = string.Join(" ", names.ToArray());
        strGoods = strExtraGoods == string.Empty ? string.Empty : S._("赠") + strExtraGoods;
    }

    /// <summary>
    /// Recomputes the price text and its colour: red while the player cannot pay it.
    /// </summary>
    public void ResetPrice()
    {
        if (IsSoldOut)
        {
            strFinalPrice = S._("已售完");
        }
        else if (ConsumeType == EConsumeType.EMoney)
        {
            strFinalPrice = "¥" + iPrice;
        }
        else
        {
            strFinalPrice = iPrice.ToString();
        }
        iMoneyColor = CanPay() && !IsSoldOut ? (int)ePropsColor.WHITE : (int)ePropsColor.RED;
    }

    /// <summary>
    /// Real money is never held, so only the billing service decides; it counts as payable.
    /// </summary>
    public bool CanPay()
    {
        return ConsumeType == EConsumeType.EMoney || GetHadMoney() >= iPrice;
    }

    private int GetHadMoney()
    {
        Record record = PlayerManager.currRecord;
        switch (ConsumeType)
        {
            case EConsumeType.ECoins:
                return record.Coins;
            case EConsumeType.EIngot:
                return record.Ingot;
            case EConsumeType.EBossMoney:
                return record.BossMoney;
            case EConsumeType.EAthleticsMoney:
                return record.AthleticsMoney;
        }
        return 0;
    }

    private void TakePrice()
    {
        Record record = PlayerManager.currRecord;
        switch (ConsumeType)
        {
            case EConsumeType.ECoins:
                record.Coins -= iPrice;
                record.iUsedCoins += iPrice;
                break;
            case EConsumeType.EIngot:
                record.Ingot -= iPrice;
                record.iUsedIngot += iPrice;
                break;
            case EConsumeType.EBossMoney:
                record.BossMoney -= iPrice;
                break;
            case EConsumeType.EAthleticsMoney:
                record.AthleticsMoney -= iPrice;
                break;
        }
    }

    private static readonly string[] strLackMoney = { "金币不足", "元宝不足", "Boss币不足", "竞技币不足" };

    /// <summary>
    /// Buys one: the price is taken (a real-money price is asked of the billing service), the
    /// goods and extra goods are granted and the purchase is counted. Sold out, unpaid or too
    /// little money changes nothing. from names the window the purchase started in.
    /// </summary>
    public void DoBuy(string from, BuyEnd onBuyEnd)
    {
        if (IsSoldOut)
        {
            ShowTips(S._("已售完"));
            return;
        }
        if (ConsumeType == EConsumeType.EMoney)
        {
            if (!BillingService.Pay(iStoreId, iPrice))
            {
                ShowTips(S._("支付未完成"));
                return;
            }
        }
        else
        {
            if (!CanPay())
            {
                ShowTips(S._(strLackMoney[(int)ConsumeType]));
                return;
            }
            TakePrice();
        }
        Deliver(from);
        ShowTips(string.Format(S._("购买成功: {0}"), strName));
        if (onBuyEnd != null)
        {
            onBuyEnd(this);
        }
    }

    /// <summary>
    /// Grants a paid purchase: also used for a payment the billing service reports later.
    /// </summary>
    public void Deliver(string from)
    {
        Props[] props = null;
        foreach (Goods g in goods)
        {
            g.HandleGetGoods(ref props, 1, false);
        }
        foreach (Goods g in extraGoods)
        {
            g.HandleGetGoods(ref props, 1, false);
        }
        // The VIP gift is what the double reward and auto-fight offers sell.
        if (eGiftType == EGiftType.EVipGift)
        {
            PlayerManager.currRecord.doubleDrop = true;
            PlayerManager.currRecord.canAutoFight = true;
        }
        iHadBuyTime++;
        RewardManager.CheckDayMiisionCondition(DayMissionType.EBuyGoods);
        RewardManager.CheckAchieveMiisionCondition(AchievementType.EBuyGoods);
        Control.netManager.A_SL(NetManager.LogType.EPay, 0, (byte)ConsumeType, iPrice, from + ":" + strName);
        StoreManager.Reset();
        Control.guiManager.PropModify();
    }

    private static void ShowTips(string text)
    {
        Control.guiManager.OpenGUI(new TipsInfoGUI(2f, text, false, null));
    }

    /// <summary>
    /// The goods of a big card in a row, each with its count, the plus sign between them; rItem
    /// and rPlus give only the sizes.
    /// </summary>
    public void DrawGoods(Rect area, Rect rItem, Rect rPlus, Texture2D texPlus)
    {
        float x = area.x;
        int index = 0;
        foreach (Goods[] list in new Goods[][] { goods, extraGoods })
        {
            foreach (Goods g in list)
            {
                if (index > 0)
                {
                    GUI.DrawTexture(new Rect(x, area.y + (area.height - rPlus.height) * 0.5f, rPlus.width, rPlus.height), texPlus);
                    x += rPlus.width;
                }
                Rect r = new Rect(x, area.y + (area.height - rItem.height) * 0.5f, rItem.width, rItem.height);
                GUI.DrawTexture(r, CommonTexture2.PropsColorBGSquare[g.bQuality]);
                if (g.icon != null)
                {
                    GUI.DrawTexture(r, g.icon);
                }
                GUI.Label(r, "x" + g.NeedCount, CommonText.str18rightStyles[0]);
                x += rItem.width;
                index++;
            }
        }
    }

    public void LoadIcons(bool free)
    {
        foreach (Goods g in goods)
        {
            g.LoadIcon(free);
        }
        foreach (Goods g in extraGoods)
        {
            g.LoadIcon(free);
        }
        if (free)
        {
            if (texPhoto != null)
            {
                Resource.FreeIcon(strPhoto);
                texPhoto = null;
            }
        }
        else if (texPhoto == null)
        {
            texPhoto = Resource.GetIcon(strPhoto, 120, 120, false, false);
        }
    }
}
