/// <summary>
/// Text keys read from code.
/// </summary>
public static class LocalizationKeys
{
	public const string TODAY = "today";
	public const string CLAIMED = "claimed";
	public const string DAY = "day";
	public const string BONUS_AVAILABLE = "bonus_available";
	public const string BEST_SCORE = "best_score";
	public const string LAST_SCORE = "last_score";
}
