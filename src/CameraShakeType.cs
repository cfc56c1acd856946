/// <summary>
/// None is 0, so an unset field shakes nothing.
/// </summary>
public enum CameraShakeType
{
	None,
	LightShot,
	HeavyShot,
	Collision,
	NoAmmo
}
