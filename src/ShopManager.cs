using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the billing store: asks for the products' prices on start, buys and restores items and
/// reports the results through static events.
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
    private const string TRIAL_ACTIVATED_KEY = "subscription_trial_activated";

    [SerializeField]
    private List<StoreItem> storeItems;

    private Dictionary<string, string> localizedPrices = new Dictionary<string, string>();

    #region Events

    public static event Action OnItemsRecieved;

    /// <summary>
    /// The flag is true for a new purchase and false for a restored one.
    /// </summary>
    public static event Action<StoreItem, bool> OnPurchaseSuccessful;

    public static event Action<StoreItem> OnPurchaseFailed;

    #endregion

    #region Properties

    public List<StoreItem> StoreItems
    {
        get
        {
            return storeItems;
        }
    }

    public bool IsAllItemsReceived { get; private set; }

    /// <summary>
    /// The free trial comes with the first weekly subscription.
    /// </summary>
    public bool TrialActivated
    {
        get
        {
            return CustomPlayerPrefs.GetBool(TRIAL_ACTIVATED_KEY, false);
        }

        private set
        {
            CustomPlayerPrefs.SetBool(TRIAL_ACTIVATED_KEY, value, true);
        }
    }

    public bool TrialAvailable
    {
        get
        {
            return !TrialActivated;
        }
    }

    public SubscriptionStoreItem WeeklySubscriptionStoreItem
    {
        get
        {
            return GetSubscriptionStoreItem(SubscriptionItemType.Week);
        }
    }

    public SubscriptionStoreItem MonthlySubscriptionStoreItem
    {
        get
        {
            return GetSubscriptionStoreItem(SubscriptionItemType.Month);
        }
    }

    public SubscriptionStoreItem YearlySubscriptionStoreItem
    {
        get
        {
            return GetSubscriptionStoreItem(SubscriptionItemType.Year);
        }
    }

    #endregion

    private void Start()
    {
        LLStoreManager.RequestProducts(storeItems, Store_OnProductsReceived);
    }

    #region Public

    public bool GetBoughtShopItem(string shopItemID)
    {
        return storeItems.Exists(item => item.ShopItemID == shopItemID && item.Bought);
    }

    public string GetLocalizedPrice(string shopItemID)
    {
        string price;
        localizedPrices.TryGetValue(shopItemID, out price);
        return price;
    }

    /// <summary>
    /// A purchase can start only online and once the store has sent the products; offline the
    /// no-internet popup shows.
    /// </summary>
    public void BuyItem(StoreItem item, Action<bool> onStarted)
    {
        bool isOnline = Application.internetReachability != NetworkReachability.NotReachable;
        if (!isOnline)
        {
            GUIManager.ShowPopupOver(PopupType.NoInternet);
        }

        bool canMakePurchase = isOnline && IsAllItemsReceived;
        onStarted(canMakePurchase);

        if (canMakePurchase)
        {
            LLStoreManager.Purchase(item, (state, subscription) =>
            {
                if (state == LLTransactionState.Failed)
                {
                    if (OnPurchaseFailed != null)
                    {
                        OnPurchaseFailed(item);
                    }
                }
                else
                {
                    ApplyPurchase(item, subscription, true);
                }
            });
        }
    }

    /// <summary>
    /// The callback is true when the store found at least one earlier purchase.
    /// </summary>
    public void RestoreStorePurchases(Action<bool> onFinished)
    {
        LLStoreManager.RestorePurchases((shopItemID, subscription) =>
        {
            StoreItem item = storeItems.Find(storeItem => storeItem.ShopItemID == shopItemID);
            if (item != null)
            {
                ApplyPurchase(item, subscription, false);
            }
        }, onFinished);
    }

    #endregion

    #region Private

    private SubscriptionStoreItem GetSubscriptionStoreItem(SubscriptionItemType type)
    {
        return storeItems.Find(item => item is SubscriptionStoreItem && ((SubscriptionStoreItem)item).SubscriptionType == type) as SubscriptionStoreItem;
    }

    /// <summary>
    /// Marks the item bought, which pays coins or opens guns for those items, and starts the
    /// subscription before anyone hears of the purchase.
    /// </summary>
    private void ApplyPurchase(StoreItem item, SubscriptionResult subscription, bool isPurchased)
    {
        SubscriptionStoreItem subscriptionItem = item as SubscriptionStoreItem;
        if (subscriptionItem != null)
        {
            SingletonMonoBehaviour<SubscriptionManager>.Instance.SetSubscription(subscription);
            if (subscriptionItem.SubscriptionType == SubscriptionItemType.Week)
            {
                TrialActivated = true;
            }
        }

        item.Bought = true;

        if (OnPurchaseSuccessful != null)
        {
            OnPurchaseSuccessful(item, isPurchased);
        }
    }

    private void Store_OnProductsReceived(Dictionary<string, string> prices)
    {
        localizedPrices = prices;
        IsAllItemsReceived = storeItems.TrueForAll(item => localizedPrices.ContainsKey(item.ShopItemID));

        if (OnItemsRecieved != null)
        {
            OnItemsRecieved();
        }
    }

    #endregion
}
