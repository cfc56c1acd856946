using System;

/// <summary>
/// One achievement tier: the value to reach, the localisation key of its text and its sprite.
/// </summary>
[Serializable]
public class AchivementInfo
{
    public AchivementType type;
    public int value;
    public string text;
    public string spriteName;
}
