/// <summary>
/// Sound keys; the names of InGame are the keys that weapon sound settings may pick.
/// </summary>
public static class AudioKeys
{
	public enum InGame
	{
		SHOT_PISTOL,
		SHOT_REVOLVER,
		SHOT_AUTOMATIC,
		SHOT_SHOTGUN,
		SHOT_SNIPER,
		SHOT_ROCKET,
		SHOT_BLASTER,
		MINIGUN_LOOP,
		NO_AMMO,
		WEAPON_READY,
		GRENADE_LAUNCHER_SHOT,
		GRENADE_EXPLOSION,
		BOOSTER_COINS,
		BOOSTER_BULLET,
		BOOSTER_SPEEDUP
	}
}
