/// <summary>
/// None is 0 and spawns no bullet.
/// </summary>
public enum BulletType
{
	None,
	Ordinary,
	Shotgun,
	Rocket,
	Grenade,
	Laser
}
