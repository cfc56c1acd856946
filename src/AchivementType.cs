/// <summary>
/// Claimed flags are saved under the numeric value, so new members go at the end.
/// </summary>
public enum AchivementType
{
    Score,
    OpenSpecialGuns,
    Bullets,
    Boosters,
    GetBulletWithDefuseGun,
    Coins,
    VerticalShot,
    EstimateGame,
    ShareGame,
    GunFromDaily,
    FreeChest,
    UnlockAll,
    BattleCount,
    DaysInRow,
    FlyWithoutTap,
    DefuseGun,
    CoinsByGame,
    GetGunFromAd
}
