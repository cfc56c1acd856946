/*
 * Fires a weapon with several barrels in turn. Each shot advances to the next muzzle transform and
 * spawns the bullet and shot effect there; the rest of the shooting comes from the base weapon.
 */
using UnityEngine;

public class M202 : WeaponBase
{
	[HeaderAttribute("M202")]
	[SerializeField]
	private Transform[] effectTransforms;
	[SerializeField]
	private Transform[] sleeveTransforms;

	/// <summary>
	/// The index advances before the lookup, so with 4 barrels the shots use 1, 2, 3, 0, 1 and so
	/// on. sleeveTransforms must be at least as long as effectTransforms.
	/// </summary>
	private Transform EfectTransform
	{
		get
		{
			transformIndex++;
			transformIndex = transformIndex > effectTransforms.Length - 1 ? 0 : transformIndex;
			currentSleeveEffectTransform = sleeveTransforms[transformIndex];
			return effectTransforms[transformIndex];
		}
	}

	private int transformIndex;
	private Transform currentShootEffectTransform;
	private Transform currentSleeveEffectTransform;

	protected override void Shoot()
	{
		// The muzzle is chosen before base.Shoot runs, so both overrides below read this shot's
		// muzzle.
		currentShootEffectTransform = EfectTransform;
		base.Shoot();
	}

	protected override void CreateBullet(BulletType type, bool isDecreaseBullet = true)
	{
		var bullet = ObjectPoolHelper.Clone(SingletonMonoBehaviour<ContentManager>.Instance.GetBulletByType(type).gameObject, false).GetComponent<BulletBase>();
		bullet.InitBullet(CachedTransform.localEulerAngles.z + START_WEAPON_ANGLE, currentShootEffectTransform.position, this.CachedRigidbody, IsArsenalWeapon);

		if (isDecreaseBullet)
		{
			CurrentLevel.AddBullets(-1, false);
		}
	}

	protected override void PlayEffect()
	{
		CreateEffect(IsArsenalWeapon ? WeaponEffectType.OnFakeShot : WeaponEffectType.OnShot, currentShootEffectTransform);
	}
}
