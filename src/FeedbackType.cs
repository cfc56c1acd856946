using UnityEngine;

/// <summary>
/// Kinds of gameplay feedback: three shot variants, booster, bullet and a new high score.
/// </summary>
public enum FeedbackType
{
    VerticalShot,
    FlyUpShot,
    DownPartShot,
    Booster,
    Bullet,
    NewHighScore
}
