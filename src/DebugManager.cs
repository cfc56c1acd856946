using UnityEngine;

/// <summary>
/// Scene settings for testing: vibration choice, tutorial skip, start coins and a forced flight
/// difficulty.
/// </summary>
public class DebugManager : SingletonMonoBehaviour<DebugManager>
{
	[SerializeField]
	private bool isPlayFirstVibration = true;

	[SerializeField]
	private bool isVibrationAvailable = true;

	[SerializeField]
	private bool skipTutorial;

	[SerializeField]
	private int startCoinsCount;

	[SerializeField]
	private bool isForceDifficult;

	/// <summary>
	/// A WeaponFlyDifficultType value, used while isForceDifficult is on.
	/// </summary>
	[SerializeField]
	private int forceWeaponFlyDifficult;

	public bool IsPlayFirstVibration
	{
		get { return isPlayFirstVibration; }
		set { isPlayFirstVibration = value; }
	}

	public bool IsVibrationAvailable
	{
		get { return isVibrationAvailable; }
	}

	public bool SkipTutorial
	{
		get { return skipTutorial; }
	}

	public int StartCoinsCount
	{
		get { return startCoinsCount; }
	}

	public bool IsForceDifficult
	{
		get { return isForceDifficult; }
	}

	public int ForceWeaponFlyDifficult
	{
		get { return forceWeaponFlyDifficult; }
	}
}
