// Stands in for the app-store billing service behind real-money store items: it always answers "not paid".
using System.Collections.Generic;

/// <summary>
/// Only a test's own call (SetPaid) can make a purchase paid; the game never does.
/// </summary>
public static class BillingService
{
    private static List<int> paidStoreIds = new List<int>();

    /// <summary>
    /// Asks to pay for a store item; true only for a payment a test has set.
    /// </summary>
    public static bool Pay(int storeId, int price)
    {
        Debuger.Log("BillingService.Pay " + storeId + " price " + price);
        lock (paidStoreIds)
        {
            return paidStoreIds.Remove(storeId);
        }
    }

    /// <summary>
    /// Payments made but not yet delivered; each is reported once.
    /// </summary>
    public static List<int> QueryPayment()
    {
        lock (paidStoreIds)
        {
            List<int> paid = new List<int>(paidStoreIds);
            paidStoreIds.Clear();
            return paid;
        }
    }

    /// <summary>
    /// For tests only: marks one purchase of the item as paid.
    /// </summary>
    public static void SetPaid(int storeId)
    {
        lock (paidStoreIds)
        {
            paidStoreIds.Add(storeId);
        }
    }
}
