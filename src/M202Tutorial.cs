/*
 * Applies M202's barrel cycling to a tutorial weapon: it derives from TutorialWeapon but picks the
 * muzzle, spawns the bullet and plays the effect in the same way.
 */
using UnityEngine;

public class M202Tutorial : TutorialWeapon
{
	[SerializeField]
	[HeaderAttribute("M202")]
	private Transform[] effectTransforms;
	[SerializeField]
	private Transform[] sleeveTransforms;

	private int transformIndex;
	private Transform currentShootEffectTransform;
	private Transform currentSleeveEffectTransform;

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

	protected override void Shoot()
	{
		currentShootEffectTransform = EfectTransform;
		base.Shoot();
	}

	protected override void CreateBullet(BulletType type, bool isDecreaseBullet = true)
	{
		var bullet = ObjectPoolHelper.Clone(SingletonMonoBehaviour<ContentManager>.Instance.GetBulletByType(type).gameObject, false).GetComponent<BulletBase>();
		// The bullet starts at the current muzzle, angled at the weapon's z angle plus
		// START_WEAPON_ANGLE. One bullet is removed from the level unless isDecreaseBullet is
		// false.
		bullet.InitBullet(CachedTransform.localEulerAngles.z + START_WEAPON_ANGLE, currentShootEffectTransform.position, this.CachedRigidbody, IsArsenalWeapon);

		if (isDecreaseBullet)
		{
			CurrentLevel.AddBullets(-1, false);
		}
	}

	protected override void PlayEffect()
	{
		// Arsenal weapons play the fake-shot effect instead of the real one.
		CreateEffect(IsArsenalWeapon ? WeaponEffectType.OnFakeShot : WeaponEffectType.OnShot, currentShootEffectTransform);
	}
}
