// Stand-in for the billing store plug-in: it answers unpaid unless a test turns AnswerPaid on, and prints each answer.
using System;
using System.Collections.Generic;
using System.Globalization;

public static class LLStoreManager
{
    /// <summary>
    /// Makes purchases succeed and restores return them. Only tests set it.
    /// </summary>
    public static bool AnswerPaid;

    private static readonly Dictionary<string, SubscriptionResult> purchases = new Dictionary<string, SubscriptionResult>();

    /// <summary>
    /// Localized prices, such as "0.99$", built from the items' own prices.
    /// </summary>
    public static void RequestProducts(List<StoreItem> items, Action<Dictionary<string, string>> onReceived)
    {
        Dictionary<string, string> prices = new Dictionary<string, string>();
        foreach (StoreItem item in items)
        {
            prices[item.ShopItemID] = item.Price.ToString("0.00", CultureInfo.InvariantCulture) + "$";
        }
        onReceived(prices);
    }

    public static void Purchase(StoreItem item, Action<LLTransactionState, SubscriptionResult> onFinished)
    {
        if (!AnswerPaid)
        {
            Console.WriteLine("store: " + item.ShopItemID + " not paid");
            onFinished(LLTransactionState.Failed, new SubscriptionResult());
            return;
        }

        SubscriptionResult result = new SubscriptionResult();
        result.productID = item.ShopItemID;
        result.purchaseDate = DateTime.Now;
        result.expirationDate = DateTime.Now;

        SubscriptionStoreItem subscriptionItem = item as SubscriptionStoreItem;
        if (subscriptionItem != null)
        {
            switch (subscriptionItem.SubscriptionType)
            {
                case SubscriptionItemType.Week:
                    result.expirationDate = result.purchaseDate.AddDays(7);
                    break;
                case SubscriptionItemType.Month:
                    result.expirationDate = result.purchaseDate.AddMonths(1);
                    break;
                case SubscriptionItemType.Year:
                    result.expirationDate = result.purchaseDate.AddYears(1);
                    break;
            }
        }

        // Consumables are not restored.
        if (!(item is CoinStoreItem))
        {
            purchases[item.ShopItemID] = result;
        }
        Console.WriteLine("store: " + item.ShopItemID + " purchased");
        onFinished(LLTransactionState.Purchased, result);
    }

    /// <summary>
    /// Reports each purchase kept while paid, then whether any was found; unpaid, it finds nothing.
    /// </summary>
    public static void RestorePurchases(Action<string, SubscriptionResult> onRestored, Action<bool> onFinished)
    {
        if (!AnswerPaid)
        {
            Console.WriteLine("store: restore found nothing");
            onFinished(false);
            return;
        }

        foreach (KeyValuePair<string, SubscriptionResult> purchase in purchases)
        {
            onRestored(purchase.Key, purchase.Value);
        }
        Console.WriteLine("store: restored " + purchases.Count);
        onFinished(purchases.Count > 0);
    }
}
