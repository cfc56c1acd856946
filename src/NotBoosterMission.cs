/// <summary>
/// Progress is the score gained since the last speed-up block collision, so a booster restarts the
/// count. A boost at score 40 followed by a score of 55 gives 15.
/// </summary>
public class NotBoosterMission : MissionBase
{
    private int scoreOnLastBoostedCollide;

    private int currentScore;

    protected override void OnEnable()
    {
        base.OnEnable();
        SpeedUpBlock.OnCollide += SpeedUpBlock_OnCollide;
        Level.OnScoreChange += Level_OnScoreChange;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SpeedUpBlock.OnCollide -= SpeedUpBlock_OnCollide;
        Level.OnScoreChange -= Level_OnScoreChange;
    }

    private void SpeedUpBlock_OnCollide()
    {
        scoreOnLastBoostedCollide = currentScore;
    }

    private void Level_OnScoreChange(int score)
    {
        currentScore = score;
        ChangeProgress(score - scoreOnLastBoostedCollide);
    }
}
