/*
 * Plain data records for leaderboard requests and replies. ScoreRequestInfo holds score, gun type
 * and level, and is nested as the value in leaderboard and new-score records; only those two
 * classes are marked Serializable.
 */
using UnityEngine;

[System.Serializable]
public class ScoreRequestInfo
{
    public int Score;
    public int GunType;
    public int Level;
}


public class LeaderboardInfo
{
    public string userId;
    public string nickname;
    public ScoreRequestInfo value;
    public int playerPlace;

}

public class PositionInfo
{
    public int position;
    public string date;
    public LeaderboardInfo user;
}

public class NewPositionInfo
{
    public string userId;
    public object value;
    public string path;
    public string nickname;
}



[System.Serializable]
public class NewScoreInfo
{
    public string userId;
    public string nickname;
    public ScoreRequestInfo value;
    public string[] paths;
}
