/// <summary>
/// GiftManager.Settings is indexed by these values, so its entries follow this order.
/// </summary>
public enum DailyGiftType
{
    Coins,
    Gun
}
