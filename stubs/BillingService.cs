// Stands in for the app-store billing service behind real-money store items: it always answers "not paid".
using System.Collections.Generic;

/// <summary>
/// The store asks it to pay for real-money items; no payment is ever made.
/// </summary>
public static class BillingService
{
    /// <summary>
    /// Asks to pay for a store item; never paid.
    /// </summary>
    public static bool Pay(int storeId, int price)
    {
        Debuger.Log("BillingService.Pay " + storeId + " price " + price);
        return false;
    }

    /// <summary>
    /// Payments made but not yet delivered: none.
    /// </summary>
    public static List<int> QueryPayment()
    {
        return new List<int>();
    }
}
