/// <summary>
/// Adds one to mission progress each time a bullet block raises its collision event, while the
/// component is enabled.
/// </summary>
public class BulletsMission : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        BulletBlock.OnCollide += BulletBlock_OnCollide;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        BulletBlock.OnCollide -= BulletBlock_OnCollide;
    }

    private void BulletBlock_OnCollide()
    {
        ChangeProgress();
    }
}
