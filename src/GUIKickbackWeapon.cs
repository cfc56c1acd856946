/*
 * Plays a recoil animation on a menu weapon whenever a fake shot is reported for its gun type: the
 * weapon jumps to a slid-back, rotated pose and tweens back to rest. Shot and weapon-up events are
 * only handled while the component is enabled. GUIWeapon must be assigned before a shot arrives,
 * because it supplies the gun type and every kickback setting. For multiple-shot weapons the
 * recoil grows with each shot, and any weapon-up event on the select screen resets that count.
 */
using UnityEngine;

public class GUIKickbackWeapon : MonoBehaviour
{
	public WeaponBase Weapon { get; set; }

	public GUIWeapon GUIWeapon { get; set; }

	[SerializeField]
	private Transform weaponTransform;

	/// <summary>
	/// Added to this object on first access and then reused for every later shot.
	/// </summary>
	private TweenRotation TweenRotation
	{
		get
		{
			if (tweenRotation == null)
			{
				tweenRotation = base.gameObject.AddComponent<TweenRotation>();
				tweenRotation.SetBeginStateImmediately();
			}
			return tweenRotation;
		}
	}

	private TweenPosition TweenPosition
	{
		get
		{
			if (tweenPosition == null)
			{
				tweenPosition = base.gameObject.AddComponent<TweenPosition>();
				tweenPosition.SetBeginStateImmediately();
			}
			return tweenPosition;
		}
	}

	private TweenRotation tweenRotation;
	private TweenPosition tweenPosition;
	private float startAngle;
	private int currentShotCount;

	private void OnEnable()
	{
		WeaponBase.OnWeaponFakeShot += WeaponBase_OnWeaponFakeShot;
		SelectWeaponScreen.OnWeaponUp += SelectWeaponScreen_OnWeaponUp;
		// Rest angle about z; every rotation tween ends here.
		startAngle = 315;
	}

	private void OnDisable()
	{
		WeaponBase.OnWeaponFakeShot -= WeaponBase_OnWeaponFakeShot;
		SelectWeaponScreen.OnWeaponUp -= SelectWeaponScreen_OnWeaponUp;
	}

	private void PlayKickback()
	{
		// Multiple-shot weapons scale recoil by the shots fired so far. For example, count 2 with
		// KickbackCount 5 gives 0.4, and counts of 5 or more clamp to 1. Other shot kinds always
		// kick fully.
		var progress = GUIWeapon.ShotKindType == ShotKindType.Multiple ? (float)currentShotCount / GUIWeapon.KickbackCount : 1f;
		progress = Mathf.Clamp01(progress);
		TweenPosition.beginPosition = GUIWeapon.KickbackMaxSlide * progress;
		TweenPosition.endPosition = Vector3.zero;
		TweenPosition.SetBeginStateImmediately();
		TweenPosition.duration = GUIWeapon.KickbackDuration;
		TweenPosition.animationCurve = GUIWeapon.KickbackCurve;
		TweenPosition.useCurve = true;
		TweenPosition.enabled = true;

		// Interpolates from the rest angle toward KickbackMaxAngle; with progress 0.4 and the
		// default 300 this gives 315 + 0.4 × (300 − 315) = 309.
		var angle = startAngle + progress * (GUIWeapon.KickbackMaxAngle - startAngle);
		TweenRotation.BeginRotation = Vector3.forward * angle;
		TweenRotation.EndRotation = Vector3.forward * startAngle;
		TweenRotation.SetBeginStateImmediately();
		TweenRotation.duration = GUIWeapon.KickbackDuration;
		TweenRotation.animationCurve = GUIWeapon.KickbackCurve;
		TweenRotation.useCurve = true;
		TweenRotation.enabled = true;
	}

	private void WeaponBase_OnWeaponFakeShot(GunType gunType)
	{
		if (gunType == GUIWeapon.GunType)
		{
			// The kickback runs 0.02 s later, and the counter is bumped after it, so the first shot
			// kicks with a count of 0.
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				PlayKickback();
				currentShotCount++;
			}, 0.02f);
		}
	}

	private void SelectWeaponScreen_OnWeaponUp(GunType inGunType)
	{
		currentShotCount = 0;
	}
}
