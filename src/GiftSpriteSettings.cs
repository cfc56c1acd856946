/*
 * Inspector data mapping a daily gift type to a sprite by collection, sprite name and scale.
 */
using System;
using UnityEngine;

[Serializable]
public struct GiftSpriteSettings
{
    public DailyGiftType type;
    public tk2dSpriteCollectionData collection;
    public float scale;
    public string spriteName;
}
