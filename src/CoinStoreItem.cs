using UnityEngine;

/// <summary>
/// Запись для продукта с обменом на бонусы.
/// </summary>
public class CoinStoreItem : StoreItem
{
    [SerializeField]
    private int coinsReward;

    /// <summary>
    /// Переопределенный метод покупки.
    /// </summary>
    public override bool Bought
    {
        get
        {
            return base.Bought;
        }

        set
        {
            // Coins are granted on every true assignment, before the base stores it, so setting
            // true twice pays twice.
            if (value)
            {
                ProgressManager.Instance.AddCoins(coinsReward);
            }

            base.Bought = value;
        }
    }
}
