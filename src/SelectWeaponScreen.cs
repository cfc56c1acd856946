/*
 * Shows every GUI weapon in a horizontal scroll strip, lets the player pick the centered one, and
 * offers the matching buy or unlock action for locked ones. Start builds one scroll item per entry
 * of ContentManager.AllGUIWeapons. After that, the scroll content position drives the screen:
 * OnContentPositionChange turns the offset into CurrentIndex, and the CurrentIndex setter
 * refreshes the name, stats, ammo, button layouts and price, and equips the weapon if it is open.
 * Purchase, gun-added and ad-reward results come back through events and call
 * UpdateScrollImmediate to rerun the setter for the same index. Handlers are subscribed in
 * OnEnable and removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Analytics;

public class SelectWeaponScreen : MonoBehaviour
{
	/// <summary>
	/// int.MinValue marks that nothing is selected yet. SetItemPrice checks for it, and the setter
	/// skips WeaponCollider_OnUp while the index is still negative.
	/// </summary>
	private int currentIndex = int.MinValue;
	/// <summary>
	/// Raised only after the menu screen has finished hiding in ButtonPlay_PlayGame.
	/// </summary>
	public static event Action OnPlayGameClick;

	/// <summary>
	/// Raised with the centered weapon's gun type when the weapon collider is pressed.
	/// </summary>
	public static event Action<GunType> OnWeaponDown;

	/// <summary>
	/// Raised on collider release, and also by the CurrentIndex setter for the previous weapon when
	/// the selection moves away from it.
	/// </summary>
	public static event Action<GunType> OnWeaponUp;

	[SerializeField]
	private GameObject overlayerObject;
	[SerializeField]
	[Header("Choose/Buy")]
	private tk2dUIItem[] centralButtons;
	[SerializeField]
	private tk2dUIItem inappButton;
	/// <summary>
	/// Used for the open ("choose") state of the central button and for the in-app button.
	/// lessPriorityColor is used for every locked state.
	/// </summary>
	[SerializeField]
	private Color morePriorityColor;
	[SerializeField]
	private Color lessPriorityColor;
	[SerializeField]
	private tk2dSlicedSprite notForPlayCentralButtonSprite;
	[SerializeField]
	private tk2dSlicedSprite forPlayCentralButtonSprite;
	[SerializeField]
	private tk2dSlicedSprite[] centralButtonSprite;
	[SerializeField]
	private tk2dSlicedSprite inappButtonSprite;
	[SerializeField]
	private tk2dTextMesh[] centralTexts;
	[SerializeField]
	private tk2dTextMesh[] inappLabels;
	[SerializeField]
	private GameObject playGameObject;
	[SerializeField]
	private GameObject[] priceAnimations;
	[SerializeField]
	[Header("RootLayouts")]
	private GameObject descriptionLayout;
	[SerializeField]
	private GameObject twoButtonsLayout;
	[SerializeField]
	private GameObject mainButtonLayout;
	[SerializeField]
	[Header("SubLayouts")]
	private GameObject[] buyForCoinsLayout;
	[SerializeField]
	private GameObject[] buyForAdLayout;
	[SerializeField]
	private GameObject[] ordinaryLayout;
	[SerializeField]
	private GameObject inappLayout;
	[Header("Weapon")]
	[SerializeField]
	private tk2dTextMesh weaponName;
	/// <summary>
	/// SetWeaponSettings lights the first Weight sprites and greys the rest. fireRates works the
	/// same way with FireRate.
	/// </summary>
	[SerializeField]
	private tk2dSprite[] weights;
	[SerializeField]
	private tk2dSprite[] fireRates;
	[SerializeField]
	private tk2dTextMesh ammoCountLabel;
	[SerializeField]
	private tk2dUIItem weaponCollider;
	[SerializeField]
	private Color availableElementColor;
	[SerializeField]
	private Color disableElementColor;
	[SerializeField]
	private Color disabledWeaponColor;
	[SerializeField]
	[Header("PremiumWeapon")]
	private tk2dTextMesh premiumWeaponName;
	[SerializeField]
	private tk2dSprite premiumWeaponUndernameSprite;
	[SerializeField]
	private tk2dSprite premiumCenterCircle;
	/// <summary>
	/// Only the alpha of this color and of endPremiumNameColor is read, through
	/// premiumNameColorDifference.
	/// </summary>
	[SerializeField]
	private Color startPremiumNameColor;
	[SerializeField]
	private Color endPremiumNameColor;
	[Header("SelectWeaponPanel")]
	[SerializeField]
	private WeaponScrollItem scrollItemPrefab;
	[SerializeField]
	private PremiumScrollItem premiumScrollItemPrefab;
	[SerializeField]
	private Transform scrollContentRoot;
	[SerializeField]
	private tk2dUIScrollView selectWeaponScrollView;
	[SerializeField]
	private tk2dUIItem scrollUIItem;
	[SerializeField]
	private VibrationType scrollVibrationType;
	[SerializeField]
	[Header("ScrollItemSettigs")]
	private float scrollItemSize = 110f;
	/// <summary>
	/// Delay after the finger is lifted before the strip snaps to the current item.
	/// </summary>
	[SerializeField]
	private float timeWaitForSetCurrentItemActive = 0.4f;
	/// <summary>
	/// Set when an item is tapped, so the release that follows does not schedule a second, slower
	/// snap.
	/// </summary>
	private bool isScrollToItem;
	/// <summary>
	/// Pending snap task. ScrollUIItem_OnDown cancels it when a new press arrives first.
	/// </summary>
	private SchedulerTask scrollToCurrentItemScheduler;
	[SerializeField]
	[Header("UnlockSettings")]
	private Color lockColor;
	[SerializeField]
	private float lockFloat = 1f;
	/// <summary>
	/// Delay in Start before the first forced refresh of the current index.
	/// </summary>
	[SerializeField]
	private float lockDelay = 0.5f;
	[SerializeField]
	[Header("Mission")]
	private GameObject weaponParametersGameObject;
	[SerializeField]
	private TweenColor weaponParametersBlackSpriteTweenColor;
	[SerializeField]
	private GameObject missionGameObject;
	[SerializeField]
	private GameObject missionTweenGameObject;
	[SerializeField]
	private GameObject buttonForFlyGameObject;
	[SerializeField]
	private TweenScale[] scalePlayButtonTweens;
	[SerializeField]
	private TweenPosition[] buttonTweensForOff;
	[SerializeField]
	private TweenPosition startMissionTweenPosition;
	[SerializeField]
	private TweenColor endMissionTweenColor;
	[SerializeField]
	private float flyToButtonDuration = 0.2f;
	[SerializeField]
	private float scalePlayButtonTweenDuration = 0.2f;
	/// <summary>
	/// Forces the CurrentIndex setter to rerun even when the index is unchanged. The setter clears
	/// it again.
	/// </summary>
	private bool isUpdateScroll;
	/// <summary>
	/// True from initialization until the first press. While set, slot changes give no vibration or
	/// scroll sound.
	/// </summary>
	private bool isInitializeScrollInProcess;
	/// <summary>
	/// Computed in the CurrentIndex setter. It drives the button layouts and decides whether the
	/// central button plays or buys.
	/// </summary>
	private bool isWeaponOpen;
	private LevelManager levelManager;
	private ContentManager cachedContentManager;
	private ProgressManager progressManager;
	private List<WeaponScrollItem> scrollContentItems = new List<WeaponScrollItem>();
	/// <summary>
	/// Content position at the moment of the last press. Slot changes are counted from here.
	/// </summary>
	private Vector3 startScrollContentPosition;
	private int currentSlot;
	private GUIMissionProgressBar missionProgressBar;
	private Vector3 premiumCircleScaleDifference;
	/// <summary>
	/// Precomputed in Awake so factor-based fades only need a multiply.
	/// </summary>
	private Color premiumNameColorDifference;

	/// <summary>
	/// Public point where the selection changes. Every refresh of the weapon panel goes through
	/// this setter.
	/// </summary>
	private int CurrentIndex
	{
		get
		{
			return currentIndex;
		}
		set
		{
			// An unchanged index is ignored unless UpdateScrollImmediate set isUpdateScroll, so
			// scroll events that stay on one item cost nothing.
			if (currentIndex == value && !isUpdateScroll)
			{
				return;
			}

			// Negative values are ignored. This also covers IndexOf returning -1.
			if (value >= 0)
			{
				// Releases the previously centered weapon before switching, so OnWeaponUp pairs
				// with an earlier OnWeaponDown.
				if (currentIndex >= 0)
				{
					WeaponCollider_OnUp();
				}
				currentIndex = value;
				isUpdateScroll = false;
				GUIWeapon currentGun = scrollContentItems[currentIndex].GUIWeapon;
				// Usual-type guns are granted through AddNewGun as soon as they become the
				// centered item.
				if (currentGun.BuyType == GunShopType.Usual)
				{
					ProgressManager.AddNewGun(currentGun.GunType);
				}
				// A gun counts as open if the player owns it or if it is available through
				// subscription.
				isWeaponOpen = (ProgressManager.OpenedGuns.Contains(currentGun.GunType) || currentGun.IsAvailableForSubscription);
				if (isWeaponOpen)
				{
					// Only open guns are remembered as last chosen and equipped in the current
					// level. Browsing locked guns leaves the equipped weapon alone.
					ProgressManager.LastChoosenGunType = scrollContentItems[CurrentIndex].GUIWeapon.GunType;
					SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.ChangeWeapon(currentGun.GunType);
				}
				// Premium guns show their name through premiumWeaponName, which fades by scroll
				// distance, so the ordinary label is hidden for them.
				weaponName.gameObject.SetActive(currentGun.BuyType != GunShopType.Premium);
				weaponName.text = currentGun.WeaponName;
				premiumWeaponName.text = currentGun.WeaponName;
				SetWeaponSettings(weights, currentGun.Weight);
				SetWeaponSettings(fireRates, currentGun.FireRate);
				// The ammo count comes from the in-game weapon prefab's StartBulletsCount, not
				// from the GUI data.
				ammoCountLabel.text = CachedContentManager.GetIngameWeaponByType(currentGun.GunType).StartBulletsCount.ToString();
				SwitchButtonsLayouts(currentGun);
				SetItemPrice();
			}
		}
	}

	/// <summary>
	/// Requires a valid currentIndex. While it is still int.MinValue, indexing the list throws.
	/// </summary>
	private GUIWeapon CurrentGun
	{
		get
		{
			return scrollContentItems[currentIndex].GUIWeapon;
		}
	}

	/// <summary>
	/// Scaled for retina screens. For example, 110 with a multiplier of 2 gives 220.
	/// </summary>
	private float ScrollItemSize
	{
		get
		{
			return scrollItemSize * GameManager.RetinaMultiplier;
		}
	}

	/// <summary>
	/// These lazy getters cache singleton lookups on first use.
	/// </summary>
	private LevelManager LevelManager
	{
		get
		{
			if (levelManager == null)
			{
				levelManager = SingletonMonoBehaviour<LevelManager>.Instance;
			}
			return levelManager;
		}
	}

	private ContentManager CachedContentManager
	{
		get
		{
			if (cachedContentManager == null)
			{
				cachedContentManager = SingletonMonoBehaviour<ContentManager>.Instance;
			}
			return cachedContentManager;
		}
	}

	private ProgressManager ProgressManager
	{
		get
		{
			if (progressManager == null)
			{
				progressManager = SingletonMonoBehaviour<ProgressManager>.Instance;
			}
			return progressManager;
		}
	}

	/// <summary>
	/// Looked up on this same GameObject.
	/// </summary>
	private GUIMissionProgressBar MissionProgressBar
	{
		get
		{
			if (missionProgressBar == null)
			{
				missionProgressBar = GetComponent<GUIMissionProgressBar>();
			}
			return missionProgressBar;
		}
	}

	private void Awake()
	{
		inappButtonSprite.color = morePriorityColor;
		// Lets SetPremiumWeaponOptionsByFactor go linearly from the start alpha at factor 0 to the
		// end alpha at factor 1.
		premiumNameColorDifference = endPremiumNameColor - startPremiumNameColor;
	}

	private void OnEnable()
	{
		foreach (tk2dUIItem centralButton in centralButtons)
		{
			centralButton.OnClick += CentralButton_OnClick;
		}
		inappButton.OnClick += InappButton_OnClick;
		weaponCollider.OnDown += WeaponCollider_OnDown;
		weaponCollider.OnUp += WeaponCollider_OnUp;
		selectWeaponScrollView.OnContentPositionChange += OnContentPositionChange;
		scrollUIItem.OnUp += ScrollUIItem_OnUp;
		scrollUIItem.OnDown += ScrollUIItem_OnDown;
		WeaponScrollItem.ItemOnClick += WeaponScrollItem_ItemOnClick;
		ShopManager.OnItemsRecieved += ShopManager_OnItemsRecieved;
		ProgressManager.OnGunAdd += ProgressManager_OnGunAdd;
		ShopManager.OnPurchaseSuccessful += ShopManager_OnPurchaseSuccessful;
		GUIScreen.OnHide += GUIScreen_OnHide;
		// Each enable resets the mission view to hidden and snaps the parameters tint to its end
		// state.
		missionGameObject.SetActive(false);
		weaponParametersGameObject.SetActive(true);
		weaponParametersBlackSpriteTweenColor.SetEndStateImmediately();
	}

	private void OnDisable()
	{
		foreach (tk2dUIItem centralButton in centralButtons)
		{
			centralButton.OnClick -= CentralButton_OnClick;
		}
		inappButton.OnClick -= InappButton_OnClick;
		weaponCollider.OnDown -= WeaponCollider_OnDown;
		weaponCollider.OnUp -= WeaponCollider_OnUp;
		selectWeaponScrollView.OnContentPositionChange -= OnContentPositionChange;
		scrollUIItem.OnUp -= ScrollUIItem_OnUp;
		scrollUIItem.OnDown -= ScrollUIItem_OnDown;
		WeaponScrollItem.ItemOnClick -= WeaponScrollItem_ItemOnClick;
		ShopManager.OnItemsRecieved -= ShopManager_OnItemsRecieved;
		ProgressManager.OnGunAdd -= ProgressManager_OnGunAdd;
		ShopManager.OnPurchaseSuccessful -= ShopManager_OnPurchaseSuccessful;
		GUIScreen.OnHide -= GUIScreen_OnHide;
	}

	private void Start()
	{
		// Builds the items and sets CurrentIndex from the equipped weapon before anything reads
		// currentIndex.
		InitilizeWeaponsScrollView();
		// Scrolls to GUIManager.ScrollGunType when it is set (for example by the Pack branch
		// before opening the bank), otherwise to the last chosen gun.
		WeaponScrollItem weaponScrollItem = scrollContentItems.Find((WeaponScrollItem item) => item.GUIWeapon.GunType == ((SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType != GunType.None) ? SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType : SingletonMonoBehaviour<ProgressManager>.Instance.LastChoosenGunType));
		if (weaponScrollItem != null)
		{
			selectWeaponScrollView.ScrollTo(weaponScrollItem.transform, 20f);
			// Cleared after use, so the requested scroll target applies once.
			SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType = GunType.None;
		}
		// Refills the current level's bullets to the equipped weapon's starting amount.
		LevelManager.CurrentLevel.BulletsCount = LevelManager.CurrentLevel.CurrentWeapon.StartBulletsCount;
		// The delayed refresh recomputes the index from the scroll position once the initial
		// ScrollTo has had time to move.
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			UpdateScrollImmediate();
		}, lockDelay);
		// Both name fades start at factor 0 until the first position change sets real values.
		SetPremiumWeaponOptionsByFactor(0f);
		SetOrdinaryWeaponOptionsByFactor(0f);
	}

	private void InitilizeWeaponsScrollView()
	{
		isInitializeScrollInProcess = true;
		// Starts at minus one item and grows by one item per weapon, so n items give (n-1)*size.
		// For example, 5 items at 220 give 880, the distance from the first item to the last.
		selectWeaponScrollView.contentLength = (0f - ScrollItemSize);
		for (int i = 0; i < CachedContentManager.AllGUIWeapons.Count; i++)
		{
			GUIWeapon guiWeapon = CachedContentManager.AllGUIWeapons[i];
			WeaponScrollItem weaponScrollItem = UnityEngine.Object.Instantiate((guiWeapon.BuyType == GunShopType.Premium) ? premiumScrollItemPrefab : scrollItemPrefab, scrollContentRoot);
			// Item i sits i item-widths to the right of the content root.
			weaponScrollItem.transform.localPosition += Vector3.right * (float)i * ScrollItemSize;
			// A copy of the in-game weapon prefab is used as the display model. Its rigidbody
			// simulation is switched off below, so it does not fall or collide.
			WeaponBase weaponBase = UnityEngine.Object.Instantiate(CachedContentManager.GetIngameWeaponByType(guiWeapon.GunType), weaponScrollItem.WeaponTransform);
			weaponBase.IsArsenalWeapon = true;
			GUIKickbackWeapon kickbackWeapon = weaponBase.gameObject.AddComponent<GUIKickbackWeapon>();
			kickbackWeapon.GUIWeapon = guiWeapon;
			kickbackWeapon.Weapon = weaponBase;
			weaponBase.transform.localPosition = Vector3.zero;
			// Layer 5 is Unity's built-in UI layer.
			GameManager.SetLayerRecursively(weaponBase.gameObject, 5);
			weaponScrollItem.Weapon = weaponBase;
			scrollContentItems.Add(weaponScrollItem);
			weaponBase.CachedRigidbody.simulated = false;
			weaponScrollItem.GUIWeapon = guiWeapon;
			weaponScrollItem.SetScale(guiWeapon.WeaponScaleInScroll);
			selectWeaponScrollView.contentLength += ScrollItemSize;
			weaponScrollItem.InitSlot(guiWeapon);
		}
		WeaponBase currentWeapon = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.CurrentWeapon;
		// Tutorial weapons map back to their OriginalType, so the strip opens on a real catalog
		// entry.
		GunType type = (currentWeapon.IsTutorial ? currentWeapon.OriginalType : currentWeapon.GunType);
		GUIWeapon guiWeaponByType = SingletonMonoBehaviour<ContentManager>.Instance.GetGUIWeaponByType(type);
		// Runs the full setter, so the panel and layouts are filled before the items are shown.
		CurrentIndex = CachedContentManager.AllGUIWeapons.IndexOf(guiWeaponByType);
		for (int j = 0; j < scrollContentItems.Count; j++)
		{
			// Show receives whether the item lies before the current one and whether it is the
			// current one.
			scrollContentItems[j].Show(j < currentIndex, j == currentIndex);
		}
		WeaponScrollItem currentItem = scrollContentItems[currentIndex];
		// Only the centered item gets the extra scale. OnContentPositionChange later adjusts it by
		// distance.
		currentItem.SetScale(currentItem.GUIWeapon.WeaponScaleInScroll + currentItem.GUIWeapon.WeaponScaleInScrollIncrease);
		// Moves the strip so the current item sits at the origin. For example, index 3 at 220
		// spacing places the root at -660.
		scrollContentRoot.localPosition = -currentItem.transform.localPosition;
	}

	private void SwitchButtonsLayouts(GUIWeapon weapon)
	{
		// Two buttons appear for locked guns with an in-app purchase. The description appears for
		// locked Daily guns without one. The main layout appears otherwise.
		twoButtonsLayout.SetActive(!isWeaponOpen && weapon.CanPurchaseForInapp);
		descriptionLayout.SetActive(!isWeaponOpen && !weapon.CanPurchaseForInapp && weapon.BuyType == GunShopType.Daily);
		// Reads activeInHierarchy of the two layouts above, so it must come after they are set.
		mainButtonLayout.SetActive(!descriptionLayout.activeInHierarchy && !twoButtonsLayout.activeInHierarchy);
		inappLayout.SetActive(!isWeaponOpen && weapon.BuyType == GunShopType.Premium);
		for (int i = 0; i < buyForCoinsLayout.Length; i++)
		{
			buyForCoinsLayout[i].SetActive(!isWeaponOpen && weapon.BuyType == GunShopType.Coins);
			buyForAdLayout[i].SetActive(!isWeaponOpen && weapon.BuyType == GunShopType.ByAD);
			// The ordinary sub-layout is the fallback for a locked gun that is not sold for coins,
			// ads or in-app.
			ordinaryLayout[i].SetActive(!buyForCoinsLayout[i].activeInHierarchy && !buyForAdLayout[i].activeInHierarchy && !inappLayout.activeInHierarchy && !isWeaponOpen);
		}
		playGameObject.SetActive(isWeaponOpen);
		forPlayCentralButtonSprite.gameObject.SetActive(isWeaponOpen);
		notForPlayCentralButtonSprite.gameObject.SetActive(!isWeaponOpen);
		if (isWeaponOpen)
		{
			ChangeCentralButton(morePriorityColor, "ui.screen.select.weapon.choose");
		}
		else
		{
			switch (weapon.BuyType)
			{
			case GunShopType.Daily:
				ChangeCentralButton(lessPriorityColor, "ui.screen.select.weapon.daily");
				break;
			case GunShopType.Invite:
			case GunShopType.Subscribe:
				ChangeCentralButton(lessPriorityColor, "ui.screen.select.weapon.pack");
				break;
			case GunShopType.ByAD:
			{
				StringBuilder stringBuilder = new StringBuilder();
				// Shows how many more ads are needed. For example, needing 3 with 1 watched shows
				// "2".
				stringBuilder.Append(CurrentGun.NeedShowAdsCountForGet - ProgressManager.GetViewADCountForGunType(CurrentGun.GunType));
				ChangeCentralButton(lessPriorityColor, stringBuilder.ToString());
				break;
			}
			case GunShopType.Coins:
				// The coin price is passed as text and runs through LocalizedStringOrSource like
				// the label keys.
				ChangeCentralButton(lessPriorityColor, weapon.GunStoreItem.PriceCoins.ToString());
				break;
			case GunShopType.Pack:
				ChangeCentralButton(lessPriorityColor, "ui.screen.select.weapon.pack");
				break;
			case GunShopType.DiamondMembership:
				ChangeCentralButton(lessPriorityColor, "ui.screen.select.weapon.diamond.membership");
				break;
			}
		}
	}

	private void ChangeCentralButton(Color color, string text)
	{
		foreach (tk2dSlicedSprite sprite in centralButtonSprite)
		{
			sprite.color = color;
		}
		foreach (tk2dTextMesh label in centralTexts)
		{
			label.text = LocalisationManager.LocalizedStringOrSource(text);
		}
	}

	private void SetWeaponSettings(tk2dSprite[] settings, int value)
	{
		for (int i = 0; i < settings.Length; i++)
		{
			// For example, a value of 3 with 5 sprites colors indices 0–2 as available and 3–4 as
			// disabled.
			settings[i].color = ((i >= value) ? disableElementColor : availableElementColor);
		}
	}

	private void SetPremiumWeaponOptionsByFactor(float factor)
	{
		// Only alpha changes; each sprite keeps its own RGB.
		float alpha = startPremiumNameColor.a + premiumNameColorDifference.a * factor;
		premiumWeaponUndernameSprite.color = new Color(premiumWeaponUndernameSprite.color.r, premiumWeaponUndernameSprite.color.g, premiumWeaponUndernameSprite.color.b, alpha);
		premiumWeaponName.color = new Color(premiumWeaponName.color.r, premiumWeaponName.color.g, premiumWeaponName.color.b, alpha);
		premiumCenterCircle.color = new Color(premiumCenterCircle.color.r, premiumCenterCircle.color.g, premiumCenterCircle.color.b, alpha);
	}

	private void SetOrdinaryWeaponOptionsByFactor(float factor)
	{
		float alpha = startPremiumNameColor.a + premiumNameColorDifference.a * factor;
		// Uses the complement of the premium alpha, so the ordinary name fades out as the premium
		// name fades in.
		weaponName.color = new Color(weaponName.color.r, weaponName.color.g, weaponName.color.b, 1f - alpha);
	}

	private void UpdateScrollImmediate()
	{
		// Recomputes the index from the current position first. The forced flag then makes the
		// setter refresh even if the index did not change, for example after a purchase.
		OnContentPositionChange();
		isUpdateScroll = true;
		CurrentIndex = currentIndex;
	}

	private void SetItemPrice()
	{
		if (currentIndex != int.MinValue && CurrentGun.GunStoreItem != null)
		{
			// An empty localized price hides the price labels and shows the price animations in
			// their place.
			if (string.IsNullOrEmpty(CurrentGun.GunStoreItem.LocalizePrice))
			{
				foreach (tk2dTextMesh label in inappLabels)
				{
					label.gameObject.SetActive(false);
				}
				foreach (GameObject priceAnimation in priceAnimations)
				{
					priceAnimation.SetActive(true);
				}
			}
			else
			{
				foreach (tk2dTextMesh label in inappLabels)
				{
					label.gameObject.SetActive(true);
					label.text = CurrentGun.GunStoreItem.LocalizePrice;
				}
				foreach (GameObject priceAnimation in priceAnimations)
				{
					priceAnimation.SetActive(false);
				}
			}
		}
	}

	private void DisableAndEnableInput()
	{
		// Blocks input for 0.2 seconds so a quick second tap cannot start a second action.
		GUIManager.InputDisable(this);
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			GUIManager.InputEnable(this);
		}, 0.2f);
	}

	private void OnContentPositionChange()
	{
		// Takes the item nearest the center: (-rootX + size/2) / size, truncated and clamped. For
		// example, rootX -500 at size 220 gives 610/220 = 2.77, so index 2.
		CurrentIndex = Mathf.Clamp((int)((0f - scrollContentRoot.transform.localPosition.x + ScrollItemSize / 2f) / ScrollItemSize), 0, scrollContentItems.Count - 1);
		// Counts whole items moved since the press. Each change gives one vibration and one scroll
		// sound.
		int slot = (int)((selectWeaponScrollView.contentContainer.localPosition.x - startScrollContentPosition.x) / ScrollItemSize);
		if (slot != currentSlot && !isInitializeScrollInProcess)
		{
			SingletonMonoBehaviour<VibrationManager>.Instance.PlayVibration(scrollVibrationType);
			SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("SCROLL");
			currentSlot = slot;
		}
		foreach (WeaponScrollItem scrollContentItem in scrollContentItems)
		{
			// Distance of this item from the center of the view.
			float distanceFromCenter = Mathf.Abs(scrollContentItem.transform.localPosition.x + scrollContentRoot.transform.localPosition.x);
			if (distanceFromCenter <= ScrollItemSize)
			{
				// Scale and options grow linearly as the item nears the center. For example,
				// distance 55 at size 220 gives factor 0.75. At one item away or more they stay at
				// the base value.
				scrollContentItem.SetScale(scrollContentItem.GUIWeapon.WeaponScaleInScroll + scrollContentItem.GUIWeapon.WeaponScaleInScrollIncrease * (ScrollItemSize - distanceFromCenter) / ScrollItemSize);
				scrollContentItem.SetOptionsByFactor((ScrollItemSize - distanceFromCenter) / ScrollItemSize);
			}
			else
			{
				scrollContentItem.SetScale(scrollContentItem.GUIWeapon.WeaponScaleInScroll);
				scrollContentItem.SetOptionsByFactor(0f);
			}
			if (scrollContentItem.GUIWeapon.BuyType != GunShopType.Premium)
			{
				continue;
			}
			// Within half an item, a premium item fades in the premium name and circle. For
			// example, distance 55 at size 220 gives (110-55)/110 = 0.5.
			if (distanceFromCenter <= ScrollItemSize / 2f)
			{
				SetPremiumWeaponOptionsByFactor((ScrollItemSize / 2f - distanceFromCenter) / (ScrollItemSize / 2f));
				continue;
			}
			SetPremiumWeaponOptionsByFactor(0f);
			// Between half and one item away, the ordinary name factor follows the same half-width
			// ramp. For example, distance 165 gives 55/110 = 0.5.
			if (distanceFromCenter > ScrollItemSize / 2f && distanceFromCenter <= ScrollItemSize)
			{
				SetOrdinaryWeaponOptionsByFactor((ScrollItemSize - distanceFromCenter) / (ScrollItemSize / 2f));
			}
			else
			{
				SetOrdinaryWeaponOptionsByFactor(0f);
			}
		}
	}

	private void ScrollUIItem_OnUp()
	{
		// A plain drag release schedules a snap to the current item. A release that follows an
		// item tap only consumes the flag.
		if (!isScrollToItem)
		{
			scrollToCurrentItemScheduler = SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
			{
				selectWeaponScrollView.ScrollTo(scrollContentItems[currentIndex].transform, 20f);
				scrollToCurrentItemScheduler = null;
			}, timeWaitForSetCurrentItemActive);
		}
		else
		{
			isScrollToItem = false;
		}
	}

	private void ScrollUIItem_OnDown()
	{
		// Ends the initialization phase, so drags from now on give scroll feedback.
		isInitializeScrollInProcess = false;
		startScrollContentPosition = selectWeaponScrollView.contentContainer.localPosition;
		currentSlot = (int)(selectWeaponScrollView.contentContainer.localPosition.y / ScrollItemSize);
		// A new press cancels any pending snap so it cannot pull the strip away under the finger.
		if (scrollToCurrentItemScheduler != null)
		{
			SingletonMonoBehaviour<Scheduler>.Instance.UnscheduleTask(scrollToCurrentItemScheduler);
			scrollToCurrentItemScheduler = null;
		}
		selectWeaponScrollView.Stop();
	}

	private void ButtonPlay_PlayGame()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("WEAPON_CHOOSE");
		overlayerObject.SetActive(false);
		// The chosen weapon rotates while every other item hides toward the side it lies on.
		for (int i = 0; i < scrollContentItems.Count; i++)
		{
			if (i == currentIndex)
			{
				scrollContentItems[i].RotateWeapon();
			}
			else
			{
				scrollContentItems[i].Hide(i < currentIndex);
			}
		}
		(SingletonMonoBehaviour<GUIScreenManager>.Instance.ActiveScreen as MenuScreen).Hide(delegate
		{
			// Runs after the menu screen finishes hiding. It deactivates all items, switches to
			// Infinity mode and the Game state, then raises OnPlayGameClick.
			for (int j = 0; j < scrollContentItems.Count; j++)
			{
				scrollContentItems[j].gameObject.SetActive(false);
			}
			SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode = GameMode.Infinity;
			SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Game;
			if (SelectWeaponScreen.OnPlayGameClick != null)
			{
				SelectWeaponScreen.OnPlayGameClick();
			}
		});
	}

	private void CentralButton_OnClick()
	{
		if (isWeaponOpen)
		{
			ButtonPlay_PlayGame();
			return;
		}
		switch (CurrentGun.BuyType)
		{
		case GunShopType.Invite:
			DisableAndEnableInput();
			GUIManager.ShowPopup(PopupType.InviteFriends);
			break;
		case GunShopType.Subscribe:
			DisableAndEnableInput();
			break;
		case GunShopType.ByAD:
			ByADButton_OnClick();
			break;
		case GunShopType.Coins:
			// With enough coins the gun is granted before the coins are taken. Otherwise the
			// player is sent to the bank.
			if (ProgressManager.Coins >= CurrentGun.GunStoreItem.PriceCoins)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("WEAPON_BUY");
				ProgressManager.AddNewGun(CurrentGun.GunType);
				ProgressManager.AddCoins(-CurrentGun.GunStoreItem.PriceCoins);
			}
			else
			{
				SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Bank;
			}
			break;
		case GunShopType.Daily:
			break;
		case GunShopType.Pack:
			SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Bank;
			// Remembers this gun so Start scrolls back to it when the screen is built again.
			SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType = CurrentGun.GunType;
			break;
		case GunShopType.DiamondMembership:
			DisableAndEnableInput();
			GUIManager.ShowPopup(PopupType.AutoRenewableSubscriptionFull);
			break;
		case GunShopType.Premium:
			DisableAndEnableInput();
			InappButton_OnClick();
			break;
		}
	}

	private void InappButton_OnClick()
	{
		// Passes an empty callback, so the screen only refreshes through
		// ShopManager_OnPurchaseSuccessful.
		CurrentGun.GunStoreItem.Buy(delegate
		{
		});
	}

	private void ProgressManager_OnGunAdd(GunType type)
	{
		// Waits 0.5 seconds while a popup is open, otherwise 0. It then bounces the unlocked item,
		// refreshes the panel and plays the unlock effect at scale 1 on retina or 0.5 otherwise.
		SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, delegate
		{
			WeaponScrollItem weaponScrollItem = scrollContentItems.Find((WeaponScrollItem item) => item.GUIWeapon.GunType == type);
			weaponScrollItem.BounceOnUnlock();
			UpdateScrollImmediate();
			GameObject effect = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(EffectType.GetWeapon, weaponScrollItem.transform, false);
			effect.transform.localScale = Vector3.one * (tk2dSystem.IsRetina ? 1f : 0.5f);
		}, (!(SingletonMonoBehaviour<GUIPopupManager>.Instance.ActivePopup != null)) ? 0f : 0.5f);
	}

	private void BackButton_OnClick()
	{
		SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
	}

	private void ShopButton_OnClick()
	{
		SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Bank;
	}

	private void WeaponScrollItem_ItemOnClick(WeaponScrollItem item)
	{
		isScrollToItem = true;
		// A tap scrolls at speed 1000, far faster than the snap speed of 20, and sets the flag so
		// the release does not snap again.
		selectWeaponScrollView.ScrollTo(scrollContentItems.Find((WeaponScrollItem i) => i == item).transform, 1000f);
	}

	private void WeaponCollider_OnDown()
	{
		if (SelectWeaponScreen.OnWeaponDown != null)
		{
			// Reads the gun type from the item's display weapon instance.
			SelectWeaponScreen.OnWeaponDown(scrollContentItems[currentIndex].Weapon.GunType);
		}
	}

	private void WeaponCollider_OnUp()
	{
		if (SelectWeaponScreen.OnWeaponUp != null)
		{
			SelectWeaponScreen.OnWeaponUp(scrollContentItems[currentIndex].Weapon.GunType);
		}
	}

	private void ByADButton_OnClick()
	{
		SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo(delegate(bool isSuccess)
		{
			// Each finished video adds one view. Once views reach NeedShowAdsCountForGet the gun
			// is granted; for example, with 3 needed the third success grants it. Before that, the
			// refresh updates the remaining count on the button.
			if (isSuccess)
			{
				ProgressManager.AddViewADCountForGunType(CurrentGun.GunType);
				Analytics.CustomEvent(AnalyticsKeys.WEAPON_AD_VIDEO_FINISHED);
				if (ProgressManager.GetViewADCountForGunType(CurrentGun.GunType) >= CurrentGun.NeedShowAdsCountForGet)
				{
					ProgressManager.AddNewGun(CurrentGun.GunType);
					Analytics.CustomEvent(AnalyticsKeys.GET_WEAPON_FOR_AD);
				}
				else
				{
					UpdateScrollImmediate();
				}
			}
		}, null);
	}

	private void ShopManager_OnItemsRecieved()
	{
		// Prices can arrive after the screen is shown, so the labels are refreshed when the shop
		// reports its items.
		SetItemPrice();
	}

	private void ShopManager_OnPurchaseSuccessful(StoreItem storeItem, bool isPurchased)
	{
		UpdateScrollImmediate();
	}

	private void GUIScreen_OnHide(GUIScreen screen)
	{
		// Whenever any screen hides, every item except the current one slides out toward its side.
		for (int i = 0; i < scrollContentItems.Count; i++)
		{
			if (i != currentIndex)
			{
				scrollContentItems[i].Hide(i < currentIndex);
			}
		}
	}
}
