/// <summary>
/// Player sign-in name and achievement reports of the platform's game services.
/// </summary>
public class GameCenterManager : SingletonMonoBehaviour<GameCenterManager>
{
    /// <summary>
    /// Score gained by one shot beyond which the "lucky" achievement is reported.
    /// </summary>
    public const int LUCKY_VALUE = 50;

    /// <summary>
    /// Empty while the player is not signed in.
    /// </summary>
    public string UserName
    {
        get
        {
            return LLGameServicesManager.UserName;
        }
    }

    public void ReportAchievementProgress(string achievementID, int value)
    {
        LLGameServicesManager.ReportAchievementProgress(achievementID, value);
    }
}
