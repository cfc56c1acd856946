/// <summary>
/// Pairs a current count with the count needed; SetValue sets both at once.
/// </summary>
public struct AchievementProgress
{
    public int CurrentValue;
    public int NeedValue;

    public void SetValue(int currentValue, int needValue)
    {
        CurrentValue = currentValue;
        NeedValue = needValue;
    }
}
