/// <summary>
/// Sets mission progress directly to the level score on each score change. It also copies progress
/// into LastProgress at Start and whenever the game returns to Menu from RetryByAD, Result or
/// Pause.
/// </summary>
public class ScoreMission : MissionBase
{
    protected override void OnEnable()
    {
        Level.OnScoreChange += Level_OnScoreChange;
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        Level.OnScoreChange -= Level_OnScoreChange;
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
        base.OnDisable();
    }

    private int LastProgress;
    void Start()
    {
        LastProgress = Progress;
    }

    private void Level_OnScoreChange(int value)
    {
        ChangeProgress(value);
    }

    private void GameManager_OnGameStateChanged(GameState prev, GameState next)
    {
        if(prev == GameState.RetryByAD || prev == GameState.Result || prev == GameState.Pause)
        {
            if(next == GameState.Menu)
            {
                LastProgress = Progress;
            }
        }
    }
}
