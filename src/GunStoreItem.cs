using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Product that unlocks guns: a single premium gun or a pack. Guns sold for coins keep their coin
/// price here too.
/// </summary>
public class GunStoreItem : StoreItem
{
    [SerializeField]
    private List<GunType> types;

    [SerializeField]
    private int priceCoins;

    public List<GunType> Types
    {
        get
        {
            return types;
        }
    }

    public int PriceCoins
    {
        get
        {
            return priceCoins;
        }
    }

    public override bool Bought
    {
        get
        {
            return base.Bought;
        }

        set
        {
            // Opening an already opened gun does nothing, so setting true again is harmless.
            if (value)
            {
                foreach (GunType type in types)
                {
                    ProgressManager.Instance.AddNewGun(type);
                }
            }

            base.Bought = value;
        }
    }
}
