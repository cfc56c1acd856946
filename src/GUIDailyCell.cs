/*
 * Draws one day of the daily-gift calendar. InitCell compares the cell index with the current gift
 * number to mark the cell as today (bold text), already claimed (darkened) or a future day (no
 * background, day number). It then shows either a coin amount or a gun sprite for the gift. When
 * the daily screen reports a claim, only today's cell plays the claim control and darkens once it
 * finishes. It also spawns an effect at the sprite.
 */
using UnityEngine;
using System.Text;

public class GUIDailyCell : MonoBehaviour {
	[SerializeField] private tk2dTextMesh mainText;
	[SerializeField] private tk2dTextMesh boldMainText;
	[SerializeField] private tk2dSlicedSprite background;
	[SerializeField] private tk2dSprite sprite;
	[SerializeField] private GUIControl claimControl;
	
	[Header("Description")]
	[SerializeField] private tk2dTextMesh rewardLabel;
	[SerializeField] private GameObject rewardRoot;
	[SerializeField] private GameObject bottomRewardSprite;
	[SerializeField] private Color todayTextColor;
	[SerializeField] private Color ordinaryTextColor;

	/// <summary>
	/// Set in InitCell and read by OnGiftClaimed so only today's cell animates.
	/// </summary>
	private bool isCurrent;

	void OnEnable () {
		DailyScreen.OnGiftClaimed += OnGiftClaimed;
	}

	void OnDisable () {
		DailyScreen.OnGiftClaimed -= OnGiftClaimed;
	}

	public void InitCell (int index, GiftInfo info, GiftSpriteSettings settings) {
		int current = GiftManager.Instance.CurrentGiftNumber;
		// Indexes start at zero: a future cell with index 4 is labeled with the DAY text followed
		// by 5.
		isCurrent = current == index;

		mainText.color = isCurrent ? todayTextColor : ordinaryTextColor;
		boldMainText.color = isCurrent ? todayTextColor : ordinaryTextColor;
		mainText.gameObject.SetActive (!isCurrent);
		boldMainText.gameObject.SetActive (isCurrent);

		if (isCurrent) {
			// it's today
			isCurrent = true;
			boldMainText.text = LocalisationManager.Instance.GetTextByKey (LocalizationKeys.TODAY);
		} else if (index < current) {
			// set inactive state
			SetNonActiveSettings ();
			mainText.text = LocalisationManager.Instance.GetTextByKey (LocalizationKeys.CLAIMED);
		} else if (index > current) {
			// hide main background
			background.gameObject.SetActive (false);

			// set day number text
			StringBuilder dayText = new StringBuilder (LocalisationManager.Instance.GetTextByKey (LocalizationKeys.DAY));
			dayText.Append (index + 1);
			mainText.text = dayText.ToString ();
		}

		// InitSprite
		switch (info.giftType) {
		case DailyGiftType.Coins:
			sprite.SetSprite (settings.collection, settings.spriteName);
			sprite.transform.localEulerAngles = Vector3.forward * 0f;
			sprite.transform.localScale = Vector3.one * settings.scale;
			// Moves the sprite up from its current position by 12 units times the retina
			// multiplier.
			sprite.transform.position += Vector3.up * 12 * GameManager.RetinaMultiplier;
			rewardLabel.text = info.rewardValue.ToString ();
			break;
		case DailyGiftType.Gun:
			GUIWeapon guiWeapon = ContentManager.Instance.GetGUIWeaponByType(info.gunType);
			sprite.SetSprite (settings.collection, guiWeapon.WeaponSpriteName);
			// Guns are tilted 30 degrees and use the weapon's own daily-cell scale; the reward
			// label and bottom sprite are hidden because there is no amount.
			sprite.transform.localEulerAngles = Vector3.forward * 30;
			sprite.transform.localScale = Vector3.one * guiWeapon.ScaleInDailyCell;
			rewardRoot.SetActive (false);
			bottomRewardSprite.SetActive (false);
			break;
		default:
			break;
		}
	}

	private void SetNonActiveSettings () {
		// Raising the sorting order by 10 draws the background over the cell; Color.black times
		// 0.7 also scales alpha, giving black at 0.7 opacity.
		background.SortingOrder += 10;
		background.color = Color.black * 0.7f;
	}

	private void OnGiftClaimed (GiftInfo info) {
		if (isCurrent) {
			// play claim anim
			claimControl.Show (control => {
				SetNonActiveSettings ();
			});
			GameObject effect = EffectManager.Instance.PlayEffectWith (EffectType.GetDaily, transform, 1f);
			EffectManager.ResetEffect (effect);
			effect.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;
			effect.transform.position = sprite.transform.position;
		}
	}
}
