/*
 * Base for missions that track one integer of progress against the per-star thresholds in
 * ValueByStar. Subclasses subscribe to game events in their OnEnable and OnDisable overrides and
 * report through ChangeProgress. ChangeProgress latches completion, raises static events and saves
 * newly beaten star counts through MissionManager. Enable toggles the component, and with it those
 * subscriptions, while ResetMission clears progress for a new run.
 */
using System;
using System.Text;
using UnityEngine;

public class MissionBase : MonoBehaviour
{
    /// <summary>
    /// Raised by MissionComplete with the mission type and the stars earned.
    /// </summary>
    public static event Action<MissionType, int> OnMissionComplete;

    /// <summary>
    /// Raised once, when progress first reaches NeedValue.
    /// </summary>
    public static event Action<MissionType> OnMissionPerform;

    /// <summary>
    /// Raised with the new star count whenever a progress change crosses a threshold.
    /// </summary>
    public static event Action<int> OnStarObtaining;

    [SerializeField] protected MissionType type;
    public MissionType Type { get { return type; } }

    public GunType CurrentGunType { get; set; }

    [SerializeField] protected string missionTextFirstKey;
    [SerializeField] protected string missionTextSecondKey;

    public int[] ValueByStar { get; set; }

    private int currentMissionLocalLevel;

    private string MissionPrefsKey
    {
        get
        {
            StringBuilder sb = new StringBuilder("mission_save_key_");
            sb.Append(type.ToString());

            return sb.ToString();
        }
    }

    public int CurrentLevel { get; set; }

    public int LastStarCount { get; set; }
    public int CurrentStarCount { get; set; }

    public int Progress
    {
        get { return progress; }
        set { progress = value; }
    }

    private int progress;

    protected bool isMissionCompleted;
    public bool IsMissionCompleted { get { return isMissionCompleted; } }

    /// <summary>
    /// The last threshold is the full goal. ValueByStar must not be empty, or this indexing throws.
    /// </summary>
    public int NeedValue
    {
        get
        {
            return ValueByStar[ValueByStar.Length - 1];
        }
    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {

    }

    protected void ChangeProgress(int newValue)
    {
        // Once the mission is complete, all further progress is ignored until ResetMission.
        if (isMissionCompleted)
            return;

        // Both star counts are taken before Progress is overwritten, since reading afterwards
        // would make them equal. With thresholds {5, 10, 20}, going from 9 to 10 gives 1 and 2.
        int prevStarCount = GetCurrentStarCount(Progress);
        int currentStarCount = GetCurrentStarCount(newValue);

        Progress = newValue;

        if (Progress >= NeedValue)
        {
            isMissionCompleted = true;

            if (OnMissionPerform != null)
                OnMissionPerform(type);
        }

        // Progress may be set lower than before, but stars are acted on only when the count rises.
        if (prevStarCount < currentStarCount)
        {
            if (OnStarObtaining != null)
                OnStarObtaining(currentStarCount);

            SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.IsNewLevelInCurrentRound = true;

            // LastStarCount is the best count at the last reset, so only a new record is saved.
            // MissionLevel grows by the stars gained over CurrentStarCount; going from 1 to 3 adds
            // 2.
            if (currentStarCount > LastStarCount)
            {
                SingletonMonoBehaviour<MissionManager>.Instance.SaveMissionStar(currentStarCount, Type, CurrentGunType, CurrentLevel);
                SingletonMonoBehaviour<MissionManager>.Instance.MissionLevel += currentStarCount - CurrentStarCount;
                CurrentStarCount = currentStarCount;
            }
        }
    }

    protected void ChangeProgress()
    {
        ChangeProgress(Progress + 1);
    }

    public void ResetMission()
    {
        Progress = 0;
        isMissionCompleted = false;
        // The next run is measured against the best count now recorded.
        LastStarCount = CurrentStarCount;
    }

    public void MissionComplete()
    {
        CustomDebug.Log("Complete mission " + type);

        if (OnMissionComplete != null)
            OnMissionComplete(type, GetCurrentStarCount());
    }

    public void Enable(bool isEnable)
    {
        enabled = isEnable;
    }

    public int GetCurrentStarCount(int currentProgress)
    {
        // Scans from the highest threshold down and returns its 1-based index. With ascending
        // thresholds {5, 10, 20} and progress 12, the 20 fails and the 10 passes, giving 2; below
        // the first threshold the result is 0.
        for (int i = ValueByStar.Length - 1; i >= 0; i--)
        {
            if (ValueByStar[i] <= currentProgress)
                return i + 1;
        }

        return 0;
    }

    public int GetCurrentStarCount()
    {
        return GetCurrentStarCount(Progress);
    }

    public string CurrentMissionText(int inProgress, int inNeedValue)
    {
        StringBuilder sb = new StringBuilder();

        string firstText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(missionTextFirstKey);
        string secondText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(missionTextSecondKey);

        if(firstText != null)
        {
            sb.Append(firstText);
            sb.Append(" ");
        }

        // Shown progress is capped at the goal, so 25 of 20 reads 20/20.
        sb.Append(Mathf.Min(inProgress, inNeedValue));
        sb.Append("/");
        sb.Append(inNeedValue);

        // The second localised text is added only when the first key resolves.
        if (firstText != null)
        {
            sb.Append(" ");
            sb.Append(secondText);
        }

        return sb.ToString();
    }

    public string CurrentMissionText(int[] inValueByStar)
    {
		StringBuilder sb = new StringBuilder();

        string firstText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(missionTextFirstKey);
        string secondText = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(missionTextSecondKey);

        if (firstText != null)
        {
            sb.Append(firstText);
            sb.Append(" ");
        }

        // Lists every threshold separated by slashes, such as 5/10/20.
        for (int i = 0; i < inValueByStar.Length; i++)
        {
            sb.Append(inValueByStar[i]);
            if (i < inValueByStar.Length - 1)
                sb.Append("/");
        }

        if (firstText != null)
        {
            sb.Append(" ");
            sb.Append(secondText);
        }

        return sb.ToString();
    }
}
