/*
 * One mission button in a weapon's mission list. InitSlot stores the weapon, settings and mission,
 * paints the stars for the previous count, shifts the entry tween and starts it. If the star count
 * has changed, a star-gain sequence plays once the tween finishes, or after an interstitial closes
 * if one is showing. A click opens the mission popup for an unlocked weapon and a get-weapon popup
 * otherwise. Hiding the Missions screen resets the entry tween.
 */
using System;
using UnityEngine;

public class MissionSlot : MonoBehaviour
{
	public GameObject InheritLayout
	{
		get
		{
			return this.inheritLayout;
		}
	}

	public float ParentGunHeight { get; set; }

	private void Awake()
	{
		// Kept off until InitSlot has applied the position offset and enables it.
		this.startTween.enabled = false;
	}

	private void OnEnable()
	{
		this.missionButton.OnClick += this.MissionButton_OnClick;
		GUIScreen.OnHide += this.GUIScreen_OnHide;
		AdvertisingManager.OnInterstitialShow += this.AdvertisingManager_OnInterstitialShow;
	}

	private void OnDisable()
	{
		this.missionButton.OnClick -= this.MissionButton_OnClick;
		GUIScreen.OnHide -= this.GUIScreen_OnHide;
		AdvertisingManager.OnInterstitialShow -= this.AdvertisingManager_OnInterstitialShow;
	}

	public void InitSlot(int index, int starsCount, int lastStarsCount, MissionLevelSettings settings, GUIWeapon weapon, MissionBase inMissionBase, Vector3 positionDelta)
	{
		this.indexLabel.text = index.ToString();
		this.parentWeapon = weapon;
		this.missionSettings = settings;
		this.missionBase = inMissionBase;
		this.InitSlotColors(lastStarsCount);
		// The offset is added to beginPosition, so each further InitSlot call on the same slot
		// adds to the earlier shift.
		this.startTween.beginPosition += positionDelta;
		this.startTween.enabled = true;
		this.currentStarsCount = starsCount;
		this.isNeedShowSequenseAfterAD = false;
		this.startTween.SetOnFinishedDelegate(delegate(ITweener t)
		{
			// Compares the counts captured at this call: previous 1 and current 2 plays the
			// sequence, while equal counts keep the colours already set.
			if (lastStarsCount != starsCount)
			{
				if (SingletonMonoBehaviour<AdvertisingManager>.Instance.IsInterstitialShowing)
				{
					this.isNeedShowSequenseAfterAD = true;
				}
				else
				{
					this.PlayGetStarsSequence(starsCount, 0.5f);
				}
			}
		});
		// A weapon counts as unlocked if it is owned, available by subscription or has any earned
		// star; this switches the lock and unlock layouts.
		bool isUnlocked = SingletonMonoBehaviour<ProgressManager>.Instance.OpenedGuns.Contains(weapon.GunType) || weapon.IsAvailableForSubscription || starsCount > 0;
		this.lockLayout.SetActive(!isUnlocked);
		for (int i = 0; i < this.unlockLayouts.Length; i++)
		{
			this.unlockLayouts[i].SetActive(isUnlocked);
		}
	}

	private void InitSlotColors(int starsCount)
	{
		for (int i = 0; i < this.starsSprites.Length; i++)
		{
			this.starsSprites[i].color = ((i < starsCount) ? this.completedStarColor : this.disabledStarColor);
		}
		// Circle colour by star count: 0 is disabled, 1 or 2 is in progress, and 3 or more is
		// completed.
		this.circleSprite.color = ((starsCount <= 2) ? ((starsCount != 0) ? this.inProgressCircleColor : this.disabledCircleColor) : this.completedCircleColor);
	}

	private void PlayGetStarsSequence(int starsCount, float delay = 0.5f)
	{
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			this.changeProgressTween.SetBeginStateImmediately();
			this.changeProgressTween.SetEndState(0f, null);
			// Three stars plays the all-stars effect and any other count plays the single-star
			// effect; the effect's scale is halved on non-retina displays.
			SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith((starsCount != 3) ? EffectType.GetStar : EffectType.GetAllStars, this.missionButton.transform, false).transform.localScale /= ((!tk2dSystem.IsRetina) ? 2f : 1f);
			this.InitSlotColors(starsCount);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("MISSION_STAR_CHANGE", null);
		}, delay);
	}

	private void AdvertisingManager_OnInterstitialShow(bool showing)
	{
		// Only an interstitial closing (showing false) starts the postponed sequence, with a 0.8 s
		// delay and the count stored by InitSlot.
		if (!showing && this.isNeedShowSequenseAfterAD)
		{
			this.isNeedShowSequenseAfterAD = false;
			this.PlayGetStarsSequence(this.currentStarsCount, 0.8f);
		}
	}

	private void MissionButton_OnClick()
	{
		if (this.parentWeapon != null)
		{
			// Only ownership or subscription availability opens the mission popup; otherwise the
			// get-weapon popup for this gun is shown.
			if (SingletonMonoBehaviour<ProgressManager>.Instance.OpenedGuns.Contains(this.parentWeapon.GunType) || this.parentWeapon.IsAvailableForSubscription)
			{
				MissionPopup missionPopup = GUIManager.ShowPopup(PopupType.MissionPopup) as MissionPopup;
				if (missionPopup != null && this.missionBase != null)
				{
					missionPopup.CalledGunHeight = this.ParentGunHeight;
					missionPopup.InitPopup(this.missionBase.CurrentMissionText(this.missionSettings.ValueByStar), this.indexLabel.text, this.missionSettings, this.missionBase.Type, this.parentWeapon.GunType);
				}
			}
			else
			{
				GetWeaponForMissionPopup getWeaponForMissionPopup = GUIManager.ShowPopup(PopupType.GetWeaponForMissionPopup) as GetWeaponForMissionPopup;
				if (getWeaponForMissionPopup != null)
				{
					getWeaponForMissionPopup.InitPopup(this.parentWeapon.GunType);
				}
			}
		}
	}

	private void GUIScreen_OnHide(GUIScreen screen)
	{
		if (screen.Type == ScreenType.Missions)
		{
			// Puts the entry tween back to its begin state.
			this.startTween.SetBeginState();
		}
	}

	[SerializeField]
	private tk2dUIItem missionButton;

	[SerializeField]
	private GameObject inheritLayout;

	[SerializeField]
	private tk2dTextMesh indexLabel;

	[SerializeField]
	private TweenPosition startTween;

	[SerializeField]
	private TweenScale changeProgressTween;

	[SerializeField]
	private tk2dSprite[] starsSprites;

	[SerializeField]
	private tk2dSprite circleSprite;

	[SerializeField]
	private GameObject lockLayout;

	[SerializeField]
	private GameObject[] unlockLayouts;

	[SerializeField]
	private Color disabledCircleColor;

	[SerializeField]
	private Color inProgressCircleColor;

	[SerializeField]
	private Color completedCircleColor;

	[SerializeField]
	private Color disabledStarColor;

	[SerializeField]
	private Color completedStarColor;

	private GUIWeapon parentWeapon;

	private MissionLevelSettings missionSettings;

	private MissionBase missionBase;

	private bool isNeedShowSequenseAfterAD;

	private int currentStarsCount;
}
