using System;
using UnityEngine;

/// <summary>
/// A store product. The bought flag is saved under the product id, so every item with the same id
/// shares it; the localized price comes from the store once the products are received.
/// </summary>
public class StoreItem : MonoBehaviour
{
    private const string BOUGHT_KEY = "store_item_bought_";

    [SerializeField]
    private string shopItemID;

    /// <summary>
    /// Price in dollars that the store lists the product at.
    /// </summary>
    [SerializeField]
    private float price;

    public string ShopItemID
    {
        get
        {
            return shopItemID;
        }
    }

    public float Price
    {
        get
        {
            return price;
        }
    }

    /// <summary>
    /// Empty until the store has sent its products.
    /// </summary>
    public string LocalizePrice
    {
        get
        {
            return SingletonMonoBehaviour<ShopManager>.Instance.GetLocalizedPrice(shopItemID);
        }
    }

    public virtual bool Bought
    {
        get
        {
            return CustomPlayerPrefs.GetBool(BOUGHT_KEY + shopItemID, false);
        }

        set
        {
            CustomPlayerPrefs.SetBool(BOUGHT_KEY + shopItemID, value, true);
        }
    }

    /// <summary>
    /// The callback tells at once whether the purchase could start; its result arrives through the
    /// ShopManager events.
    /// </summary>
    public void Buy(Action<bool> onStarted)
    {
        SingletonMonoBehaviour<ShopManager>.Instance.BuyItem(this, onStarted);
    }
}
