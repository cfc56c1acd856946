/*
 * Weapon effect moments, such as a shot, an extra shot, a fake shot and idle, paired with a prefab
 * for each as inspector data.
 */
using System;
using UnityEngine;

public enum WeaponEffectType
{
	None,
    OnShot,
    AdditionalShotEffect,
    OnFakeShot,
    AdditionalFakeShotEffect,
	IdleEffect
}

[Serializable]
public struct WeaponEffectInfo
{
	public WeaponEffectType weaponEffectType;
	public GameObject       effectPrefab;
}
