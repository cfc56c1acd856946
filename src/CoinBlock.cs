/// <summary>
/// A booster block that on contact adds one to the per-game coin count, credits the weapon's bonus
/// coins to progress, plays a sound and raises OnCollide before the base handling.
/// </summary>
public class CoinBlock : Block
{
    public static event System.Action OnCollide;

    protected override void OnTriggerEnter2D(UnityEngine.Collider2D collider)
    {
        CurrentLevel.CoinsCountPerGame += 1;
        CachedProgressManager.AddCoins(CurrentLevel.CurrentWeapon.BonusCoinsCount);
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BOOSTER_COINS");
        if (OnCollide != null)
        {
            OnCollide();
        }
        base.OnTriggerEnter2D(collider);
    }
}
