using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using Newtonsoft.Json;

/// <summary>
/// Leaderboard client: posts the best score with its gun and the mission level to both sort paths,
/// then loads each path's global top and the player's own place. The score is posted when the
/// game loads and when a round ends with a new best.
/// </summary>
public class HTTPRequestManager : SingletonMonoBehaviour<HTTPRequestManager>
{
    public const string BY_SCORE_SORT_KEY = "score";
    public const string BY_LEVEL_SORT_KEY = "level";

    private const string SERVER_URL = "https://leaderboard.game-server.example/api/";
    private const string SCORES_URL = SERVER_URL + "scores";
    private const string TOP_URL = SERVER_URL + "leaderboards/{0}/top?limit=50";
    private const string PLAYER_URL = SERVER_URL + "leaderboards/{0}/users/{1}";

    private const string USER_ID_KEY = "leaderboard_user_id";
    private const string BEST_SCORE_GUN_KEY = "leaderboard_best_score_gun";

    private Dictionary<string, LeaderboardInfo> playerLeaderboardInfos = new Dictionary<string, LeaderboardInfo>();
    private Dictionary<string, LeaderboardInfo[]> globalLeaderboardInfos = new Dictionary<string, LeaderboardInfo[]>();
    private int lastBestScore;

    #region Properties

    /// <summary>
    /// Made once per install and kept.
    /// </summary>
    public string UserId
    {
        get
        {
            string userId = CustomPlayerPrefs.GetString(USER_ID_KEY, string.Empty);
            if (string.IsNullOrEmpty(userId))
            {
                userId = Guid.NewGuid().ToString("N");
                CustomPlayerPrefs.SetString(USER_ID_KEY, userId, true);
            }
            return userId;
        }
    }

    /// <summary>
    /// The signed-in name, or a guest name made from the user id.
    /// </summary>
    public string Nickname
    {
        get
        {
            string userName = SingletonMonoBehaviour<GameCenterManager>.Instance.UserName;
            return string.IsNullOrEmpty(userName) ? "Guest" + UserId.Substring(0, 6) : userName;
        }
    }

    /// <summary>
    /// The player's entry per sort key; playerPlace is zero-based.
    /// </summary>
    public Dictionary<string, LeaderboardInfo> PlayerLeaderboardInfos
    {
        get
        {
            return playerLeaderboardInfos;
        }
    }

    public Dictionary<string, LeaderboardInfo[]> GlobalLeaderboardInfos
    {
        get
        {
            return globalLeaderboardInfos;
        }
    }

    /// <summary>
    /// The gun of the round that set the best score.
    /// </summary>
    private GunType BestScoreGunType
    {
        get
        {
            return (GunType)CustomPlayerPrefs.GetInt(BEST_SCORE_GUN_KEY, (int)SingletonMonoBehaviour<ProgressManager>.Instance.LastChoosenGunType);
        }

        set
        {
            CustomPlayerPrefs.SetInt(BEST_SCORE_GUN_KEY, (int)value);
        }
    }

    #endregion

    private void OnEnable()
    {
        GameManager.OnGameLoaded += GameManager_OnGameLoaded;
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
    }

    private void OnDisable()
    {
        GameManager.OnGameLoaded -= GameManager_OnGameLoaded;
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
    }

    #region Requests

    private void SendScore()
    {
        ScoreRequestInfo value = new ScoreRequestInfo();
        value.Score = SingletonMonoBehaviour<ProgressManager>.Instance.BestScore;
        value.GunType = (int)BestScoreGunType;
        value.Level = SingletonMonoBehaviour<MissionManager>.Instance.MissionLevel;

        NewScoreInfo info = new NewScoreInfo();
        info.userId = UserId;
        info.nickname = Nickname;
        info.value = value;
        info.paths = new string[] { BY_SCORE_SORT_KEY, BY_LEVEL_SORT_KEY };

        HTTPRequest request = new HTTPRequest(new Uri(SCORES_URL), HTTPMethods.Post, (originalRequest, response) =>
        {
            // The tables are loaded even when the post failed, so older scores still show.
            LoadLeaderboard(BY_SCORE_SORT_KEY);
            LoadLeaderboard(BY_LEVEL_SORT_KEY);
        });
        request.AddHeader("Content-Type", "application/json");
        request.RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info));
        request.Send();
    }

    private void LoadLeaderboard(string sortKey)
    {
        new HTTPRequest(new Uri(string.Format(TOP_URL, sortKey)), HTTPMethods.Get, (originalRequest, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                globalLeaderboardInfos[sortKey] = JsonConvert.DeserializeObject<LeaderboardInfo[]>(response.DataAsText);
            }
        }).Send();

        new HTTPRequest(new Uri(string.Format(PLAYER_URL, sortKey, UserId)), HTTPMethods.Get, (originalRequest, response) =>
        {
            if (response != null && response.IsSuccess)
            {
                PositionInfo position = JsonConvert.DeserializeObject<PositionInfo>(response.DataAsText);
                position.user.playerPlace = position.position;
                playerLeaderboardInfos[sortKey] = position.user;
            }
        }).Send();
    }

    #endregion

    #region Events

    private void GameManager_OnGameLoaded()
    {
        lastBestScore = SingletonMonoBehaviour<ProgressManager>.Instance.BestScore;
        SendScore();
    }

    private void GameManager_OnGameStateChanged(GameState prevState, GameState nextState)
    {
        // A round ends on the menu, or on the missions screen in a mission game. The chosen gun is
        // taken rather than the one in play, which may be its tutorial variant.
        int bestScore = SingletonMonoBehaviour<ProgressManager>.Instance.BestScore;
        if ((nextState == GameState.Menu || nextState == GameState.Missions) && bestScore != lastBestScore)
        {
            lastBestScore = bestScore;
            BestScoreGunType = SingletonMonoBehaviour<ProgressManager>.Instance.LastChoosenGunType;
            SendScore();
        }
    }

    #endregion
}
