/*
 * Weapon sound moments paired with an audio key string, which is tagged with an Enum attribute
 * over AudioKeys.InGame.
 */
using System;
using UnityEngine;

public enum WeaponSoundType
{
    None,
    OnShoot,
    NoAmmo,
    GrenadeLauncherShot,
    OnReady,
	GrenadeExplosion
}

[Serializable]
public struct WeaponSoundInfo
{
	public WeaponSoundType       weaponSoundType;
	[Enum(typeof(AudioKeys.InGame)), SerializeField]
	public string audioKey;
}
