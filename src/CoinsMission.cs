/// <summary>
/// Counts coin block collisions as mission progress, one per event, subscribing in OnEnable and
/// unsubscribing in OnDisable.
/// </summary>
public class CoinsMission : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        CoinBlock.OnCollide += CoinBlock_OnCollide;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CoinBlock.OnCollide -= CoinBlock_OnCollide;
    }

    private void CoinBlock_OnCollide()
    {
        ChangeProgress();
    }
}
