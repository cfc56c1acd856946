/// <summary>
/// Analytics event and parameter names. Keys ending in an underscore are prefixes that callers
/// complete with a value.
/// </summary>
public static class AnalyticsKeys
{
	/// <summary>
	/// Being const, these strings are copied into the code that uses them at compile time; each
	/// value is the name recorded by analytics, so renaming a constant leaves events unchanged
	/// while changing its string reports under a new name.
	/// </summary>
	public const string ACHIEVMENT_COMPLETED = "achievment_completed";
	public const string ATTEMPT_TO_PERFORM_MISSION = "attempt_to_perform_mission";
	public const string CLAIM_MISSION_REWARD_WITHOUT_VIDEO = "claim_mission_reward_without_video";
	public const string CLAIM_RETURN_IN_GAME_REWARD_WITHOUT_VIDEO = "claim_return_in_game_reward_without_video";
	public const string COMPLEATE_MISSIONS_FOR_THREE_STARS = "compleate_missions_for_three_stars";
	public const string GET_WEAPON_FOR_AD = "get_weapon_for_ad";
	public const string HEIGHT_100_REACHED = "height_100_reached";
	public const string HEIGHT_200_REACHED = "height_200_reached";
	public const string LEADERBOARD_OPENED = "leaderboard_opened";
	public const string LEVEL_COMPLETED = "level_completed";
	public const string MISSION_COMPLETE = "mission_complete";
	public const string MISSION_RESTART = "mission_restart";
	public const string MISSION_REWARD_VIDEO_FINISHED = "mission_reward_video_finished";
	public const string MISSION_START = "mission_start";
	public const string REMOTE_SETTINGS_VALUE = "remote_settings_value";
	public const string RETURN_IN_GAME_REWARD_VIDEO_FINISHED = "return_in_game_reward_video_finished";
	public const string SHOP_SCREEN_OPENED = "shop_screen_opened";
	public const string SUBSCRIPTION_REWARD_DAYS = "subscription_reward_days";
	public const string SUBSCRIPTION_REWARD_FOR_DAYS = "subscription_reward_for_days";
	public const string TUTORIAL_FINISH = "tutorial_finish";
	/// <summary>
	/// Completing this prefix with "any" gives the same string as UNLOCK_WEAPON_ANY, so the two
	/// events would merge.
	/// </summary>
	public const string UNLOCK_WEAPON = "unlock_weapon_";
	public const string UNLOCK_WEAPON_ANY = "unlock_weapon_any";
	public const string VIDEO_CHEST_FINISHED = "video_chest_finished";
	public const string VIDEO_CHEST_START = "video_chest_start";
	public const string WEAPON_AD_VIDEO_FINISHED = "weapon_ad_video_finished";
	public const string WEAPON_STARTLEVEL = "weapon_startlevel_";

	/// <summary>
	/// Its MATCHES_COUNT differs from ParametersKeys.MATCHES_COUNT only by the trailing underscore,
	/// so the enclosing class must be written out to get the right one.
	/// </summary>
	public static class Marketing
	{
		public const string MATCHES_COUNT = "matches_count_";
		public const string SESSION_COUNT = "session_count_";
	}

	/// <summary>
	/// None of these end in an underscore, so they are used as whole names.
	/// </summary>
	public static class ParametersKeys
	{
		public const string GUN_TYPE = "gun_type";
		public const string MATCHES_COUNT = "matches_count";
		public const string MINUTUES_GAME = "minutues_game";
		public const string VALUE = "value";
	}
}
