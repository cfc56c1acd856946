/*
 * Leaderboard query options: which rows to show, a time span, and a configuration bundling a
 * leaderboard type, a TimeScope and a row count.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public enum LLLeaderboardType
{
    CurrentPlayer   = 0x00,
    Centered        = 0x01,
    Top             = 0x02
}

public enum LLLeaderboardTimeSpan
{
    Daily,
    Weekly,
    AllTime,
}

public struct LeaderboardConfiguration
{
    public LLLeaderboardType leaderboardType;
    public TimeScope        timeScope;
    public int              rowCount;
}
