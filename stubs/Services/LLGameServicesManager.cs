// Stand-in for the sign-in and achievements service: the player is not signed in.
using System;

public static class LLGameServicesManager
{
    public static string UserName
    {
        get
        {
            return string.Empty;
        }
    }

    public static void ReportAchievementProgress(string achievementID, int value)
    {
        Console.WriteLine("achievement: " + achievementID + " " + value);
    }
}
