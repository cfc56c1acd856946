/// <summary>
/// A booster block that on contact tops the current weapon's bullets back up to its starting count,
/// raising OnCollideWithDefuseGun first when the count was zero, then OnCollide.
/// </summary>
public class BulletBlock : Block
{
    public static event System.Action OnCollide;
    public static event System.Action OnCollideWithDefuseGun;

    protected override void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {
        if (CurrentLevel.BulletsCount == 0 && OnCollideWithDefuseGun != null)
        {
            OnCollideWithDefuseGun();
        }
        // Adds the shortfall, e.g. a start count of 10 with 3 left adds 7.
        CurrentLevel.AddBullets(CurrentLevel.CurrentWeapon.StartBulletsCount - CurrentLevel.BulletsCount, true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BOOSTER_BULLET");
        if (OnCollide != null)
        {
            OnCollide();
        }
        base.OnTriggerEnter2D(collision);
    }
}
