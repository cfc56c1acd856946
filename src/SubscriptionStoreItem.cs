using UnityEngine;

/// <summary>
/// Auto-renewable subscription product; its period is the subscription type.
/// </summary>
public class SubscriptionStoreItem : StoreItem
{
    [SerializeField]
    private SubscriptionItemType subscriptionType;

    public SubscriptionItemType SubscriptionType
    {
        get
        {
            return subscriptionType;
        }
    }
}
