/*
 * Adds a spin-up delay to the base weapon. While the input is held a rotation timer rises, after
 * release it falls, and shooting is allowed only once the timer reaches timeForRotareMiniGun. A
 * looping sound plays whenever the timer is above zero.
 */
using UnityEngine;

public class MiniGun : WeaponBase
{
	protected override bool IsShouldShoot
	{
		get
		{
			return base.IsShouldShoot && IsEnoughRotationTimeForShoot;
		}
	}

	protected float MiniGunRotationTime
	{
		get
		{
			return miniGunRotationTime;
		}
		set
		{
			// Capped 0.1 s above the threshold: with the default 0.3 the cap is 0.4, so pressing
			// again within 0.1 s of release needs no new spin-up.
			miniGunRotationTime = Mathf.Clamp(value, 0f, timeForRotareMiniGun + 0.1f);
		}
	}

	protected bool IsEnoughRotationTimeForShoot
	{
		get
		{
			return MiniGunRotationTime >= timeForRotareMiniGun;
		}
	}

	[HeaderAttribute("MiniGun region")]
	[SerializeField]
	private float timeForRotareMiniGun = 0.3f;

	private float miniGunRotationTime;
	private bool isIncreaseRotationTime;

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		ChangeMiniGunRotationTime(isIncreaseRotationTime);
	}

	protected virtual void ChangeMiniGunRotationTime(bool isIncrease)
	{
		// Inside FixedUpdate, Time.deltaTime is the fixed step.
		MiniGunRotationTime += isIncrease ? Time.deltaTime : -Time.deltaTime;
		if (MiniGunRotationTime <= 0f)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.StopAudioWithKey("MINIGUN_LOOP");
		}
		else
		{
			if (!SoundsManager.IsPlaying("MINIGUN_LOOP"))
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("MINIGUN_LOOP");
			}
		}
	}

	public override void OnDownEvent()
	{
		base.OnDownEvent();
		isIncreaseRotationTime = true;
	}

	public override void OnUpEvent()
	{
		base.OnUpEvent();
		isIncreaseRotationTime = false;
	}
}
