using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values are explicit and have gaps: 2 and 4 to 7 are unused. Reordering entries leaves stored
/// values unchanged.
/// </summary>
public enum MissionType
{
	None = 0,
	TestMission = 1,
	DefuseGunGlobal = 3,
	BulletsWithDefusedGunGlobal = 8,
	PlatformGlobal = 9,
	Score = 10,
	Bullets = 11,
	Shots = 12,
	Boosters = 13,
	Coins = 14,
	PerfectShot = 15,
	NotBooster = 16,
	PerfectShotInSequence = 17,
	SwitchClone = 18,
	RotateMission = 19
}

[Serializable]
public struct MissionGunInfo
{
	public GunType GunType;
	public int[] RewardByStar;
	public List<MissionSettings> MissionSettings;
}

[Serializable]
public struct MissionLevelSettings
{
	[Header("Level and need value for get star")]
	public int Level;
	public int[] ValueByStar;
}

[Serializable]
public struct MissionSettings
{
	public MissionType MissionType;
	public List<MissionLevelSettings> SettingsByLevel;
}
