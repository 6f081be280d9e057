using UnityEngine;

/// <summary>
/// Remembers whether the player has been shown the first top-up gift (the VIP gift).
/// </summary>
public static class MyGiftTipManager
{
    public static bool hadShowVipGift;

    public static void SetGiftTipShown(int giftId)
    {
        if (giftId == StoreManager.VIP_GIFT)
        {
            hadShowVipGift = true;
        }
    }

    public static void SaveGiftTipState()
    {
        PlayerPrefs.SetInt(RecordId.GIFT_TIP_STATE, hadShowVipGift ? 1 : 0);
    }

    public static void LoadGiftTipState()
    {
        hadShowVipGift = PlayerPrefs.GetInt(RecordId.GIFT_TIP_STATE) == 1;
    }
}
