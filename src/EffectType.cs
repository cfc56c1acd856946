/*
 * Lists visual effect kinds and, as serializable inspector data, pairs a kind with a prefab or
 * with a Transform used when creating one.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Values are implicit, so inserting an entry mid-list renumbers every later one, and Unity stores
/// enum fields as these numbers.
/// </summary>
public enum EffectType
{
    /// <summary>
    /// As value 0, None is what an unassigned EffectType field holds.
    /// </summary>
    None,
    CoinsCollision,
    BulletCollision,
    BusterActivate,
    CoinIdle,
    BusterIdle,
    BulletIdle,
    WeaponTrail,
    GetCoins,
    GetCoinsBank,
    GetDaily,
    GetFreeChest,
    GetWeapon,
    CollideLastScoreMark,
    AlienIble,
    GetCoinsPopup,
    FreeChestIdle,
    BulletsEndIdle,
    AutomaticPackIdle,
    AutomaticPackPurchase,
    SniperPackIdle,
    SniperPackPurchase,
    CoinsPackIdle,
    CoinsPackPurchase,
    CollideBestScoreMark,
    BackgroundEffect,
    MissionComplete,
    GetRewardIdle,
    ShineMenuPlayButton,
    PremiumWeaponIdle,
    GetStar,
    GetAllStars,
}

[Serializable]
public struct EffectTypeInfo
{
    public EffectType effectType;
    public GameObject effectPrefab;
}

[Serializable]
public struct EffectTypeCreateInfo
{
    public EffectType effectType;
    public Transform effectTransform;
}
