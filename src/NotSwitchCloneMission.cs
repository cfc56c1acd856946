/*
 * Tracks the longest score run between clone switches.
 */
using UnityEngine;

public class NotSwitchCloneMission : MissionBase
{
    private int maxDiff;
    private int scoreOnLastSwitchClone;

    private int currentScore;

    protected override void OnEnable()
    {
        base.OnEnable();
        Level.OnSwitchClone += Level_OnSwitchClone;
        Level.OnScoreChange += Level_OnScoreChange;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Level.OnSwitchClone -= Level_OnSwitchClone;
        Level.OnScoreChange -= Level_OnScoreChange;
    }

    private void Level_OnSwitchClone()
    {
        scoreOnLastSwitchClone = currentScore;
    }

    private void Level_OnScoreChange(int score)
    {
        currentScore = score;
        // Progress is the best gap seen, so it never drops. A switch at score 12 and a later score
        // of 30 give 18, and shorter runs after that leave it in place.
        maxDiff = Mathf.Max(maxDiff, currentScore - scoreOnLastSwitchClone);
        ChangeProgress(maxDiff);
    }
}
