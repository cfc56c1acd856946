/*
 * Shared game-wide enums and constant holders: shop product ids, layer names, gun, shop, popup,
 * state and sound kinds, and small serializable settings.
 */
using System;
using UnityEngine;

public enum ShineColorType 
{
	VerticalShot,
	NoAmmo
}

[Serializable]
public struct ShineInfo
{
	public ShineColorType type;
	public Color color;
}

/// <summary>
/// A struct used only as a holder of string constants; const values are copied into calling code at
/// compile time, so changing one needs every assembly that uses it rebuilt.
/// </summary>
public struct ShopItemID
{
    public const String NONE                = "";
    public const String COINS_S             = "coins.s";
	public const String REMOVE_ADS          = "removeads";
	public const String SNIPER_PACK         = "sniper.pack";
	public const String AUTO_PACK           = "auto.pack";
	public const String THOMPSON            = "thompson";
	public const String AK47                = "ak47";
	public const String AK47premium			= "aks47";
	public const String M202                = "m202";
	public const String MGL                 = "mk1";
	public const String BLASTER             = "blaster";
	public const String COLT				= "colt";
	public const String DIAMONDWEEKLY		= "diamondweekly";
	public const String DIAMONDMONTHLY		= "diamondmonthly";
	public const String DIAMONDYEARLY		= "diamondyearly";
	public const String SCAR20				= "scar20";
	public const String SPAS12				= "spas12";
}

public enum SubscriptionItemType
{
	None,
	Week,
	Month,
	Year
}

/// <summary>
/// Values are implicit: the tutorial guns sit before Scar20, so Scar20 is 38 and PremiumAK47 is 39,
/// and adding an entry anywhere but the end renumbers later guns in serialized fields such as
/// GiftInfo.gunType.
/// </summary>
public enum GunType
{
	None,

	Glock,
	Colt,
	Beretta,

	Uzi,
	Thompson,

	M16,
	AK47,

	SPAS12,
	Magnum44,

	M202,
	RPG7,
	Bazooka,
	MGL,

	MiniGun,
	P90,

	Pirate,
	StarWarsBlaster,
	AlienBlaster,

	AWP,
	BarrettM82,

	Flamethowe,

	SupremeGun,

    TutorialMagnum44,
    TutorialAK47,
    TutorialMiniGun,
    TutorialUzi,
    TutorialThompson,
    TutorialM16,
    TutorialP90,
    TutorialGlock,
    TutorialBeretta,
    TutorialM202,
    TutorialBazooka,
    TutorialMGL,
    TutorialAlienBlaster,
    TutorialAWP,
    TutorialColt,

	Scar20,
	PremiumAK47
}

public enum GunShopType
{
	None,
	Usual,
	Premium,
	Daily,
	ByAD,
	Invite,
	Subscribe,
	Coins,
	Pack,
	DiamondMembership
}

/// <summary>
/// None starts at 1, so Button is 2 and SkipButton is 10; the type's default value 0 has no named
/// member.
/// </summary>
public enum UISoundType
{
    None = 1,
	Button,
	OkButton,
	CancelButton,
	ForwardButton,
	BackButton,
	MenuButton,
	PlayButton,
	PauseButton,
	SkipButton
}

/// <summary>
/// Starts at 1, so a default GameMode of 0 matches neither mode.
/// </summary>
public enum GameMode
{
	Infinity = 1,
	MissionGame = 2
}

public enum GameState
{
	None,
	Menu,
	Game,
	Result,
	RetryByAD,
	SelectWeapon,
	Pause,
	Daily,
	LeaderBoard,
	Achivements,
	Bank,
	Missions,
	MissionCompleted
}

public struct LayerNames
{
	public const String UI              = "UI";
	public const String BORDER          = "Border";
	public const String COIN_BONUS      = "Coin_bonus";
	public const String BULLET_BONUS    = "Bullet_bonus";
	public const String SPEEDUP_BONUS   = "SpeedUp_bonus";
	public const String WEAPON          = "Weapon";
}

public enum LevelComponentType
{
	None,
	Coin,
	Bullet,
	SpeedUp,
	StaticPlatform,
	BGEffect
}

public enum OnStartAppProposalType
{
	None,
	DailyGift,
	Subscribe,
	Invite,
	Crosspromo,
	SubscriptionReward,
	GetReward,
	FirstLaunchSubscription
}

/// <summary>
/// Values are implicit: None is 0 and the last entry, RateUsAndroid, is 20.
/// </summary>
public enum PopupType
{
	None,
	RetryByAD,
	Pause,
	Achievement,
	Subscribe,
	FreeChest,
	NoInternet,
	NoADS,
	InviteFriends,
	RateUS,
	Restore,
	AutoRenewableSubscription,
	X2Reward,
	DiamondReward,
	MissionPopup,
	MissionReward,
	GetWeaponForMissionPopup,
	Tutorial,
	AutoRenewableSubscription1st,
	AutoRenewableSubscriptionFull,
	RateUsAndroid
}

public enum ProposalPopupType
{
	None,
	Rate,
	Invite,
	Subscribe,
	AutoRenewableSubscription,
	NonActiveReward
}

public enum ProposalType
{
	None,
	TimerChest
}

public enum RidesNotificationType
{
	None,
	Daily,
	DailyGift,
	FreeChest
}

public enum ScoreMarkType
{
	Best,
	Last
}

/// <summary>
/// As with GameMode, Single is 1 and Multiple 2, so a default of 0 is neither.
/// </summary>
public enum ShotKindType
{
	Single = 1,
	Multiple = 2
}

public enum SleeveType
{
	None,
	Ordinary,
	Grenade,
	Automate
}

public enum TimeState
{
	None,
	Normal,
	Cheated,
	Undefined
}

public enum WeaponFlyDifficultType
{
	Easy,
	Hard
}
