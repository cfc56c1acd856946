/// <summary>
/// Advances the mission by one each time the SpeedUpBlock collision event fires, listening only
/// while the component is enabled.
/// </summary>
public class BoosterMission : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        SpeedUpBlock.OnCollide += SpeedUpBlock_OnCollide;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        SpeedUpBlock.OnCollide -= SpeedUpBlock_OnCollide;
    }

    private void SpeedUpBlock_OnCollide()
    {
        ChangeProgress();
    }
}
