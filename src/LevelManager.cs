/*
 * Holds the single level instance and session-wide settings, and reacts to game state changes.
 * Awake creates the level from a prefab, so CurrentLevel and everything reached through it can be
 * used only after that. State transitions drive chunk regeneration, weapon visibility, a
 * per-session match counter and a retry flag. The weapon flight difficulty is chosen in Start and
 * again after each remote settings update, from a debug override or the last remote value. A debug
 * GUI hook adds buttons that flip the difficulty and the vibration type.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;

public class LevelManager : SingletonMonoBehaviour<LevelManager>
{
    /// <summary>
    /// Carries the previous mode and then the requested one.
    /// </summary>
    public static event Action<GameMode, GameMode> OnGameModeChanged;

    [SerializeField] private GameObject levelPrefab;
    [SerializeField] private Transform effectsRoot;
    private Level currentLevel;

    private WeaponFlyDifficultType currentWeaponFlyDifficultType;

    private GameMode currentGameMode;
    public Level CurrentLevel { get { return currentLevel; } }

    public Transform EffectsRoot { get { return effectsRoot; } }

    public GameMode CurrentGameMode
    {
        get { return currentGameMode; }
        set
        {
            // Setting the same mode is ignored, so the event fires only on a real change.
            if (currentGameMode == value)
                return;

            if (OnGameModeChanged != null)
                OnGameModeChanged(currentGameMode, value);

            // The mode is stored after the event, so handlers that read CurrentGameMode still see
            // the old mode.
            currentGameMode = value;
        }
    }

    public WeaponFlyDifficultType CurrentWeaponFlyDifficultType
    {
        get { return currentWeaponFlyDifficultType; }
        set { currentWeaponFlyDifficultType = value; }
    }

    public int CurrentSessionMatchesCount { get; set; }

    public bool WasRetryGameInLastMatch { get; set; }

    protected override void Awake()
    {
        base.Awake();

        // The level prefab is instantiated and parented under this manager, and its Level
        // component becomes CurrentLevel.
        GameObject go = Instantiate(levelPrefab);
        go.transform.parent = transform;
        currentLevel = go.GetComponent<Level>();
    }

    private void Start()
    {
		// When the debug override is forced it wins; otherwise the last remote settings value is
		// cast to the difficulty enum.
		CurrentWeaponFlyDifficultType = (WeaponFlyDifficultType)(DebugManager.Instance.IsForceDifficult ?
            DebugManager.Instance.ForceWeaponFlyDifficult : ProgressManager.Instance.LastRemoteSettingsValue);
    }

    private void OnEnable()
    {
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;

        CustomGUI.OnDebugGUI += CustomGUI_OnDebugGUI;

        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    private void OnDisable()
    {
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;

        CustomGUI.OnDebugGUI -= CustomGUI_OnDebugGUI;

        RemoteSettings.Updated -= RemoteSettingsUpdated;
    }

    private void GameManager_OnGameStateChanged(GameState prev, GameState next)
    {
        switch(next)
        {
            // Returning to the menu resets chunk generation and hides the weapon. A match counts
            // as finished only when the game arrives from Result or RetryByAD.
            case GameState.Menu:
                CurrentLevel.CurrentChunkSpawner.ResetGeneration(true);
                CurrentLevel.CurrentWeapon.gameObject.SetActive(false);

                if(prev == GameState.Result || prev == GameState.RetryByAD)
                {
                    CurrentSessionMatchesCount++;
                    Analytics.CustomEvent(AnalyticsKeys.LEVEL_COMPLETED);
                }

                break;
            case GameState.Missions:
                CurrentLevel.CurrentChunkSpawner.ResetGeneration(true);
                CurrentLevel.CurrentWeapon.gameObject.SetActive(false);
                break;
            // Entering play shows the weapon and clears the retry flag, which is set again only
            // when the game comes straight from RetryByAD.
            case GameState.Game:
                CurrentLevel.CurrentWeapon.gameObject.SetActive(true);

                WasRetryGameInLastMatch = false;

                if (prev == GameState.RetryByAD)
                {
                    WasRetryGameInLastMatch = true;
                }
                else if(prev == GameState.Result || prev == GameState.MissionCompleted)
                {
                    // A retry after an ad keeps the current chunks; only a fresh start from a result
                    // regenerates them.
                    CurrentLevel.CurrentChunkSpawner.ResetGeneration(true);
                }
                break;
        }
    }

    private void RemoteSettingsUpdated()
    {
        // Repeats the choice made in Start after a 0.1 second delay through the Scheduler, so the
        // value read is whatever ProgressManager holds at that moment.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => 
        {
            CurrentWeaponFlyDifficultType = (WeaponFlyDifficultType)(DebugManager.Instance.IsForceDifficult ?
                                                                     DebugManager.Instance.ForceWeaponFlyDifficult :
                                                                     ProgressManager.Instance.LastRemoteSettingsValue);
        }, 0.1f);
    }

    private void CustomGUI_OnDebugGUI()
    {
        if (!GameManager.Instance.IsVisibleOnGUI)
            return;

        string currentValue = CurrentWeaponFlyDifficultType.ToString();

        // Sits flush with the right edge of the screen, 200 pixels wide and 500 pixels down.
        Rect buttonRect = new Rect(Screen.width - 200, 500, 200, 100);
		if (GUI.Button(buttonRect, "WeaponFlyType :\n" + currentValue))
		{
    		// Toggles between Easy and Hard only; any other value also goes to Easy.
    		CurrentWeaponFlyDifficultType = (CurrentWeaponFlyDifficultType == WeaponFlyDifficultType.Easy) 
                ? WeaponFlyDifficultType.Hard : WeaponFlyDifficultType.Easy;
        } 

        bool isFirst = DebugManager.Instance.IsPlayFirstVibration;
        Rect buttonRect2 = new Rect(Screen.width - 400, 300, 400, 100);
        // Flips the debug vibration flag between its two choices.
        if (GUI.Button(buttonRect2, "Switch Vibration Type :\n" + (isFirst ? "First" : "Second")))
        {
            DebugManager.Instance.IsPlayFirstVibration = !isFirst;
        }
    }
}
