/*
 * Serializable inspector data for a sequence of daily gift entries, each holding a gift type plus
 * reward fields that apply to particular types.
 */
using System;
using UnityEngine;

[Serializable]
public struct SequenceFields
{
    public GiftInfo[] info;
}

[Serializable]
public struct GiftInfo
{
    public DailyGiftType giftType;
    [Header("if gift type = Coins")]
    public int rewardValue;
    [Header("if gift type = Gun")]
    public GunType gunType;
}
