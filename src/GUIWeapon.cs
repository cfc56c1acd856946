/*
 * Holds a weapon's inspector-set display, kickback and shop settings and exposes them read-only to
 * screens, the kickback animation and purchase logic. Most properties return a serialized field
 * unchanged. A few combine a field with other state: ownership comes from a sibling GunStoreItem
 * component, subscription availability also needs an active subscription, and the scroll scales
 * are halved on non-retina displays.
 */
using UnityEngine;

public class GUIWeapon : MonoBehaviour
{
	private const string IS_LOCKED_KEY = "lock_";

	[HeaderAttribute("Retry Popup")]
	[SerializeField]
	private float scaleWeaponOnRetryPopup = 0.5f;

	[SerializeField]
	private GunType type;

	[HeaderAttribute("Kick back")]
	[SerializeField]
	private int kickbackCount = 5;
	[SerializeField]
	private float kickbackMaxAngle = 300f;
	[SerializeField]
	private Vector3 kickbackMaxSlide;
	[SerializeField]
	private float kickbackDuration;
	[SerializeField]
	private AnimationCurve kickbackCurve;
	[SerializeField]
	private ShotKindType shotKindType;
	[SerializeField]
	private string weaponName;
	[SerializeField]
	private string weaponSpriteName;

	[HeaderAttribute("Characteristics (1-3)")]
	[SerializeField]
	private int weight;
	[SerializeField]
	private int fireRate;

	[HeaderAttribute("Select Screen")]
	[SerializeField]
	private float weaponScaleInScroll;
	[SerializeField]
	private float weaponScaleInScrollIncrease;

	[HeaderAttribute("Daily Gift")]
	[SerializeField]
	private float scaleInDailyCell;
	[SerializeField]
	private float scaleDailyCurrent;

	[HeaderAttribute("Menu Screen")]
	[SerializeField]
	private float scaleWeaponOnMenuScreen;

	[HeaderAttribute("Buy")]
	[SerializeField]
	private GunShopType buyType;
	[SerializeField]
	private bool canPurchaseForInapp;
	[SerializeField]
	private int needShowAdsCountForGet;

	[HeaderAttribute("Leaderboard")]
	[SerializeField]
	private string leaderboardSpriteName;

    [HeaderAttribute("Subscription")]
    [SerializeField]
    private bool isAvailableForSubscription;

    /// <summary>
    /// Cached result of GetComponent; while no GunStoreItem exists, the lookup is repeated on each
    /// access.
    /// </summary>
    private GunStoreItem gunStoreItem;

    public GunStoreItem GunStoreItem
    {
        get {
            if (gunStoreItem == null)
            {
                gunStoreItem = GetComponent<GunStoreItem>();
            }
            return gunStoreItem;
        }
    }

    /// <summary>
    /// A weapon without a GunStoreItem component counts as owned.
    /// </summary>
    public bool Bought
    {
        get
        {
            if (GunStoreItem != null)
            {
                return GunStoreItem.Bought;
            }
            return true;
        }
    }

    public GunType GunType
    {
        get
        {
            return type;
        }
    }

    public GunShopType BuyType
    {
        get
        {
            return buyType;
        }
    }

    /// <summary>
    /// True only when the inspector flag is set and the subscription manager reports an active
    /// subscription, so the result can change at runtime while the field stays fixed.
    /// </summary>
    public bool IsAvailableForSubscription
    {
        get
        {
            return isAvailableForSubscription && SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive;
        }
    }

	public bool CanPurchaseForInapp
	{
		get
		{
			return canPurchaseForInapp;
		}
	}

    public string WeaponName
    {
		get
		{
            return weaponName;
		}
    }

    public string WeaponSpriteName
    {
		get
		{
            return weaponSpriteName;
		}
    }

	public int KickbackCount
	{
		get
		{
			return kickbackCount;
		}
	}

	public float KickbackMaxAngle
	{
		get
		{
			return kickbackMaxAngle;
		}
	}

	public Vector3 KickbackMaxSlide
	{
		get
		{
			return kickbackMaxSlide;
		}
	}

	public float KickbackDuration
	{
		get
		{
			return kickbackDuration;
		}
	}

	public ShotKindType ShotKindType
	{
		get
		{
			return shotKindType;
		}
	}

	public AnimationCurve KickbackCurve
	{
		get
		{
			return kickbackCurve;
		}
	}

	/// <summary>
	/// The price comes from GunStoreItem rather than from a field on this component.
	/// </summary>
	public int PriceInCoins
	{
		get
		{
			return GunStoreItem.PriceCoins;
		}
	}

	public int Weight
	{
		get
		{
			return weight;
		}
	}

	public int FireRate
	{
		get
		{
			return fireRate;
		}
	}

	/// <summary>
	/// Set by other code at runtime; it is neither serialized nor derived from the fields above.
	/// </summary>
	public bool IsAvailable { get; set; }

	/// <summary>
	/// Divides by 2 unless tk2dSystem.IsRetina is set; for example, a stored 0.8 yields 0.4 on
	/// non-retina and 0.8 on retina.
	/// </summary>
	public float WeaponScaleInScroll
	{
		get
		{
			return weaponScaleInScroll / (tk2dSystem.IsRetina ? 1f : 2f);
		}
	}

	/// <summary>
	/// Uses the same retina halving as WeaponScaleInScroll.
	/// </summary>
	public float WeaponScaleInScrollIncrease
	{
		get
		{
			return weaponScaleInScrollIncrease / (tk2dSystem.IsRetina ? 1f : 2f);
		}
	}

	public float ScaleInDailyCell
	{
		get
		{
			return scaleInDailyCell;
		}
	}

	public float ScaleWeaponOnMenuScreen
	{
		get
		{
			return scaleWeaponOnMenuScreen;
		}
	}

	public float ScaleWeaponOnRetryPopup
	{
		get
		{
			return scaleWeaponOnRetryPopup;
		}
	}

	public float ScaleDailyCurrent
	{
		get
		{
			return scaleDailyCurrent;
		}
	}

	public int NeedShowAdsCountForGet
	{
		get
		{
			return needShowAdsCountForGet;
		}
	}

	public string LeaderboardSpriteName
	{
		get
		{
			return leaderboardSpriteName;
		}
	}
}
