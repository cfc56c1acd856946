/*
 * A purchasable slot on the bank screen. Init adds its layout to the parent cell, offsets and
 * starts the entrance tween, shows the price and sets the buy or purchased layout. Clicking buy
 * starts the store item's purchase, and the slot reacts only when the shop manager reports success
 * for an item with the same shop ID. It then plays effects, refreshes layouts, shows the purchase
 * control and plays a sound shortly after. Hiding the bank screen rewinds the tween to its begin
 * state.
 */
using UnityEngine;

public class BankSlot : MonoBehaviour {

	[SerializeField] private GUILayouter rootLayouter;
	[SerializeField] private tk2dTextMesh itemPriceLabel;
	[SerializeField] private GameObject priceAnimation;
	[SerializeField] private tk2dUIItem buyButton;
	[SerializeField] private TweenPosition startTween;
	[SerializeField] protected StoreItem storeItem;
	[SerializeField] private EffectTypeCreateInfo[] idleEffects;
	[SerializeField] private EffectTypeCreateInfo[] purchaseEffects;
	[SerializeField] private Transform[] multipliedTransforms;
	[SerializeField] private GUIControl purchaseControl;
	[SerializeField] protected GameObject buyButtonLayout;
	[SerializeField] protected GameObject purchasedLabelLayout;
	[SerializeField] private BoxCollider buyCollider;
	protected int index;
	
	#region Properties
	/// <summary>
	/// Subclasses override this to stop buying; CheckLayouts uses it to toggle the collider and
	/// swap the buy and purchased layouts.
	/// </summary>
	protected virtual bool IsEnable {
		get {
			return true;
		}
	}

	public StoreItem StoreItem {
		get {
			return storeItem;
		}
	}
	#endregion

	void Awake () {
		// The tween stays off until Init has added the offset to its begin position and enabled
		// it.
		startTween.enabled = false;
	}
	
	void OnEnable () {
		ShopManager.OnPurchaseSuccessful += ShopManager_OnPurchaseSuccessful;
		ShopManager.OnItemsRecieved += ShopManager_OnItemsRecieved;
		buyButton.OnClick += BuyButton_OnClick;
		GUIScreen.OnHide += GUIScreen_OnHide;
	}
	
	void OnDisable () {
		ShopManager.OnPurchaseSuccessful -= ShopManager_OnPurchaseSuccessful;
		ShopManager.OnItemsRecieved -= ShopManager_OnItemsRecieved;
		buyButton.OnClick -= BuyButton_OnClick;
		GUIScreen.OnHide -= GUIScreen_OnHide;
	}

	void Start () {
		foreach (var transform in multipliedTransforms) {
			transform.localPosition *= GameManager.RetinaMultiplier;
		}
		
		for (int i = 0; i < idleEffects.Length; i++) {
			var effect = EffectManager.Instance.PlayEffectWith (idleEffects [i].effectType, idleEffects [i].effectTransform);
			effect.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;
		}
	}
	
	/// <summary>
	/// deltaPosition is added to the tween's existing begin position, so a second call shifts it
	/// again.
	/// </summary>
	public void Init (Vector3 deltaPosition, ref GUILayoutCell parentCell, int index) {
		this.index = index;
		parentCell.LayoutHandlerObjects.Add (rootLayouter.gameObject);
		startTween.beginPosition += deltaPosition;
		startTween.enabled = true;

		SetItemPrice ();
		CheckLayouts ();
	}
	
	private void SetItemPrice () {
		if (storeItem != null) {
			// With an empty localized price the animation shows in place of the label until
			// OnItemsRecieved calls this again.
			if (string.IsNullOrEmpty (storeItem.LocalizePrice)) {
				itemPriceLabel.gameObject.SetActive (false);
				priceAnimation.SetActive (true);
			} else {
				itemPriceLabel.gameObject.SetActive (true);
				itemPriceLabel.text = storeItem.LocalizePrice;
				priceAnimation.SetActive (false);
			}
		}
	}
	
	protected virtual void SuccessfulPurchase () {
		PlayEffects ();
		CheckLayouts ();
		purchaseControl.Show ();
		
		// The purchase sound is scheduled 0.05 seconds after the effects start.
		Scheduler.Instance.CallMethodWithDelay (this, () => {
			AudioManager.Instance.PlaySingleAudioWithKey ("WEAPON_BUY", null);
		}, 0.05f);
	}
	
	protected void CheckLayouts () {
		buyCollider.enabled = IsEnable;
		buyButtonLayout.SetActive (IsEnable);
		purchasedLabelLayout.SetActive (!IsEnable);
	}
	
	private void PlayEffects () {
		for (int i = 0; i < purchaseEffects.Length; i++) {
			var effect = EffectManager.Instance.PlayEffectWith (purchaseEffects [i].effectType, purchaseEffects [i].effectTransform);
			effect.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;
		}
	}

	private void ShopManager_OnItemsRecieved () {
		SetItemPrice ();
	}

	private void BuyButton_OnClick () {
		if (storeItem != null) {
			// The callback is empty; the result is handled through
			// ShopManager_OnPurchaseSuccessful.
			storeItem.Buy (isPurchased => {

			});
		}
	}

	private void ShopManager_OnPurchaseSuccessful (StoreItem item, bool isPurchased) {
		// Every enabled slot gets the event; only slots whose item has the same shop ID react,
		// whatever isPurchased says.
		if (storeItem != null && storeItem.ShopItemID == item.ShopItemID) {
			SuccessfulPurchase ();
		}
	}
	
	private void GUIScreen_OnHide (GUIScreen screen) {
		if (screen.Type == ScreenType.Bank) {
			startTween.SetBeginState ();
		}
	}
}
