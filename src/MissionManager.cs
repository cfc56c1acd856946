/*
 * Runs one mission at a time for mission mode and keeps its star results in player prefs.
 * StartMission builds the mission from a prefab list. It gives the mission star thresholds found
 * by gun type, mission type and level, and the best star count saved for that level. Game state
 * changes then drive the mission: entering play resets an unfinished one, and leaving play either
 * completes it or checks whether it earned more stars. Leaving mission mode destroys the running
 * mission, and a separate "last_mission" record holds one star result with its mission, gun and
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using BestHTTP.Extensions;

public class MissionManager : SingletonMonoBehaviour<MissionManager>
{
	/// <summary>
	/// Prefabs matched by Type; StartMission instantiates a copy of the match as a child of this
	/// object.
	/// </summary>
	[SerializeField] private List<MissionBase> missionBases;
	[SerializeField] private List<MissionGunInfo> missionGunInfos;
	/// <summary>
	/// Returned only by MissionBaseFromType for MissionType.TestMission; StartMission searches
	/// missionBases alone.
	/// </summary>
	[SerializeField] private MissionBase testMission;

	private MissionBase currentMission;

	public List<MissionGunInfo> MissionGunInfos { get { return missionGunInfos; } }
	public int MissionLevel
	{
		// Persisted under "mission_level", and 0 when nothing has been saved.
		get { return CustomPlayerPrefs.GetInt("mission_level", 0); }
		set { CustomPlayerPrefs.SetInt("mission_level", value); }
	}
	public MissionBase CurrentMission { get { return currentMission; } }
	public MissionBase PreviousMission { get; set; }
	public float SavedScrollHeight { get; set; }

	private void OnEnable ()
	{
		// These are static events, so OnDisable must remove the same handlers or a disabled
		// manager would still receive them.
		GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
		LevelManager.OnGameModeChanged += LevelManager_OnGameModeChanged;
	}

	private void OnDisable ()
	{
		GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
		LevelManager.OnGameModeChanged -= LevelManager_OnGameModeChanged;
	}

	public void StartMission (MissionType missionType, GunType gunType, int level)
	{
		// Thresholds come from the gun's settings for this mission type, then from the entry whose
		// Level matches.
		var missionSettings = GetSettingsByLevel(missionType, gunType);
		var valueByStar = missionSettings.SettingsByLevel.Find(settings => settings.Level == level).ValueByStar;
		var missionPrefab = missionBases.Find(item => item.Type == missionType);
		// With no prefab for the type, nothing changes and any running mission is left in place.
		if (missionPrefab == null)
			return;

		// Only one mission object exists at a time: the old one is destroyed before its
		// replacement is created.
		if (currentMission != null)
			Destroy(currentMission.gameObject);

		currentMission = Instantiate(missionPrefab, transform);
		currentMission.Enable(true);
		currentMission.ValueByStar = valueByStar;
		currentMission.CurrentLevel = level;
		currentMission.CurrentGunType = gunType;
		// Both counts start at the best stars saved for this mission, gun and level (0 if none),
		// so StopCurrentMission can tell when a run improves on them.
		currentMission.LastStarCount = LoadMissionStar(missionType, gunType, level);
		currentMission.CurrentStarCount = currentMission.LastStarCount;
		Analytics.CustomEvent(AnalyticsKeys.MISSION_START);
		CustomDebug.Log("Started new mission " + currentMission.Type + "\nNeeded value: " + currentMission.NeedValue);
	}

	public void ResetMission ()
	{
		Analytics.CustomEvent(AnalyticsKeys.MISSION_RESTART);
		if (currentMission != null)
			currentMission.ResetMission();
	}

	public MissionGunInfo MissionByGun (GunType type)
	{
		return MissionGunInfos.Find(info => info.GunType == type);
	}
	public MissionBase MissionBaseFromType (MissionType type)
	{
		if (type == MissionType.TestMission)
			return testMission;
		return missionBases.Find(item => item.Type == type);
	}
	public MissionSettings GetSettingsByLevel(MissionType missionType, GunType gunType)
	{
		var gunInfo = MissionGunInfos.Find(info => info.GunType == gunType);
		// Returns the gun's settings for the mission type; the caller picks the level entry, as
		// StartMission does.
		return gunInfo.MissionSettings.Find(settings => settings.MissionType == missionType);
	}
	public int LoadMissionStar (MissionType missionType, GunType gunType, int level)
	{
		// Reads the per-level best star count, where 0 means none has been earned yet.
		return CustomPlayerPrefs.GetInt(GetSaveMissionPrefs(missionType, gunType, level), 0);
	}

	public void SaveOldMissionStar (int starCount, MissionType missionType, GunType gunType, int level)
	{
		// Writes "stars;missionType;gunType;level" with the enums as numbers, e.g. 2 stars on
		// level 5 with both enums at 0 gives "2;0;0;5".
		System.Text.StringBuilder builder = new System.Text.StringBuilder(starCount.ToString());
		builder.Append(";");
		builder.Append(((int)missionType).ToString());
		builder.Append(";");
		builder.Append(((int)gunType).ToString());
		builder.Append(";");
		builder.Append(level.ToString());
		CustomPlayerPrefs.SetString("last_mission", builder.ToString());
	}

	public void ClearMissionStar ()
	{
		// An empty record makes LoadOldMissionStar return false and leave its ref arguments
		// unchanged.
		CustomPlayerPrefs.SetString("last_mission", string.Empty);
	}

	public void SaveMissionStar (int starCount, MissionType missionType, GunType gunType, int level)
	{
		CustomPlayerPrefs.SetInt(GetSaveMissionPrefs(missionType, gunType, level), starCount);
	}

	public bool LoadOldMissionStar (ref MissionType missionType, ref GunType gunType, ref int level, ref int starCount)
	{
		var str = CustomPlayerPrefs.GetString("last_mission", string.Empty);
		if (string.IsNullOrEmpty(str))
			return false;
		// Parts are read by position, in the order SaveOldMissionStar wrote them: stars, mission,
		// gun, level.
		var parts = str.Split(';');
		starCount = parts[0].ToInt32();
		missionType = (MissionType)parts[1].ToInt32();
		gunType = (GunType)parts[2].ToInt32();
		level = parts[3].ToInt32();
		return true;
	}

	private bool IsMissionComplete (MissionType missionType, GunType gunType, int level)
	{
		// Two or more saved stars count as complete.
		return LoadMissionStar(missionType, gunType, level) >= 2;
	}

	private string GetSaveMissionPrefs (MissionType missionType, GunType gunType, int level)
	{
		// Unlike the last_mission record, this key uses the enum names rather than their numbers,
		// e.g. level 3 gives a key ending in ";3".
		System.Text.StringBuilder builder = new System.Text.StringBuilder(missionType.ToString());
		builder.Append(";");
		builder.Append(gunType.ToString());
		builder.Append(";");
		builder.Append(level.ToString());
		return builder.ToString();
	}

	/// <summary>
	/// The previous PreviousMission is destroyed before being replaced, so at most one finished
	/// mission object is kept alive next to the current one; after a retry both are the same.
	/// </summary>
	private void CompleteCurrentMission ()
	{
		Analytics.CustomEvent(AnalyticsKeys.MISSION_COMPLETE);
		ProgressManager.Instance.ShouldViewAlert = true;
		LevelManager.Instance.CurrentLevel.IsNewLevelInCurrentRound = true;

		if (PreviousMission != null && PreviousMission != CurrentMission)
		{
			Destroy(PreviousMission.gameObject);
			PreviousMission = null;
		}

		PreviousMission = CurrentMission;
		// PreviousMission is set before MissionComplete runs, so it already names this mission
		// during that call.
		CurrentMission.MissionComplete();
	}

	private void StopCurrentMission ()
	{
		// The star count is only compared with the saved best to raise the alert; nothing is saved
		// here.
		int currentStarCount = CurrentMission.GetCurrentStarCount();
		if (currentStarCount > CurrentMission.LastStarCount)
		{
			ProgressManager.Instance.ShouldViewAlert = true;
			LevelManager.Instance.CurrentLevel.IsNewLevelInCurrentRound = true;
		}
	}

	void GameManager_OnGameStateChanged(GameState prev, GameState next)
	{
		// Outside mission mode every transition is ignored; inside it, currentMission is expected
		// to exist.
		if (LevelManager.Instance.CurrentGameMode != GameMode.MissionGame)
			return;

		if (prev == GameState.Missions && next == GameState.Game)
		{
			// Entering play from the missions screen restarts an unfinished mission, while a
			// completed one keeps its state.
			if (!currentMission.IsMissionCompleted)
				currentMission.ResetMission();
		}

		if (next == GameState.Menu)
		{
			LevelManager.Instance.CurrentLevel.IsNewLevelInCurrentRound = false;
		}

		// A run that ends, from normal play or an ad retry, on the missions, result or completed
		// screen is settled: it is completed if its goal was met, otherwise it is only checked for
		// a star gain.
		if (prev == GameState.RetryByAD || prev == GameState.Game)
		{
			if (next == GameState.Missions
				|| next == GameState.Result || next == GameState.MissionCompleted)
			{
				if (currentMission.IsMissionCompleted)
				{
					CompleteCurrentMission();
				}
				else
				{
					StopCurrentMission();
				}
			}
		}
	}

	void LevelManager_OnGameModeChanged(GameMode prevMode, GameMode nextMode)
	{
		if (CurrentMission != null)
		{
			// Outside mission mode the mission is disabled, then destroyed, and the field is
			// cleared so StartMission and ResetMission see no mission.
			CurrentMission.Enable(nextMode == GameMode.MissionGame);
			if (nextMode != GameMode.MissionGame)
			{
				Destroy(currentMission.gameObject);
				currentMission = null;
			}
		}
	}
}
