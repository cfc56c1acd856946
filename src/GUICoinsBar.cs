/*
 * Shows the player's coin count in a cell whose width grows with the number of digits. In the menu
 * the bar also works as a button to the bank. On a coin update it refreshes the label and plays a
 * gain effect with a scale pulse. That happens in the Bank or Daily state, or when the active
 * popup is one the UniversalScreen lists among PopupsWithCoins. The shop icon and collider are on
 * only in Menu, and a shown popup hides the icon until a popup hides while still in Menu.
 */
using UnityEngine;

public class GUICoinsBar : MonoBehaviour {

    #region Fields

    [SerializeField]
    private tk2dTextMesh coinCountLabel;

    [SerializeField]
    private GUILayoutCell coinsCell;

    [SerializeField]
    private GUILayouter coinsLayouter;

    [SerializeField]
    private Transform effectRoot;

    [SerializeField]
    private TweenScale tweenScale;

    [SerializeField]
    private tk2dUIItem coinsButton;

    [SerializeField]
    private BoxCollider coinsButtonCollider;

    /// <summary>
    /// Upper bound on the coin cell width computed in InitializeCoinsBar.
    /// </summary>
    [SerializeField]
    private float maxWidth = 85f;

    [SerializeField]
    private GameObject shopSprite;

    [SerializeField]
    private GUIControl shopSpriteControl;

    private UniversalScreen universalScreen;

    #endregion
    
    #region Properties

    /// <summary>
    /// Fetched from the same GameObject and cached; it may stay null, which
    /// ProgressManager_OnCoinsUpdate checks.
    /// </summary>
    private UniversalScreen UniversalScreen {
		get {
			if (universalScreen == null) {
                universalScreen = GetComponent<UniversalScreen> ();
			}
			return universalScreen;
		}
	}
    
    #endregion
    
    #region Behaviour events

    void OnEnable () {
		ProgressManager.CoinsUpdate += ProgressManager_OnCoinsUpdate;
		GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
		coinsButton.OnClick += CoinsButton_OnClick;
		GUIPopup.OnHideEvent += GUIPopup_OnHideEvent;
		GUIPopup.OnShow += GUIPopup_OnShow;
		
		// Refreshing on enable catches coin changes made while the bar was unsubscribed.
		InitializeCoinsBar ();
		if (tweenScale != null) {
			tweenScale.enabled = false;
		}
	}
	
	void OnDisable () {
		ProgressManager.CoinsUpdate -= ProgressManager_OnCoinsUpdate;
		GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
		GUIPopup.OnHideEvent -= GUIPopup_OnHideEvent;
		GUIPopup.OnShow -= GUIPopup_OnShow;
		coinsButton.OnClick -= CoinsButton_OnClick;
	}

    void Start () {
		InitializeCoinsBar ();
	}

    #endregion
    
    #region Methods

    private void InitializeCoinsBar () {
		string coinsStr = ProgressManager.Instance.Coins.ToString ();
		coinCountLabel.text = coinsStr;
		// Width is 15 per character plus one extra: 1234 gives (4+1)×15 = 75, while 1234567 gives
		// 120, capped at 85 with the default.
		coinsCell.SizeValue = Mathf.Min ((coinsStr.Length + 1) * 15, maxWidth);
		coinsLayouter.UpdateLayout ();
	}
	
	private void PlayEffect (EffectType type) {
		// Rewinding the scale tween before enabling it restarts the pulse on every gain.
		tweenScale.SetBeginStateImmediately ();
	    GameObject effect = EffectManager.Instance.PlayEffectWith (type, effectRoot, 2f);
		effect.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;
		tweenScale.enabled = true;
	}
    
    #endregion
    
    #region Events

    #region ProgressManager
    private void ProgressManager_OnCoinsUpdate (int coins) {
		InitializeCoinsBar ();

		// Bank and Daily use different effects; the popup effect below can play in addition.
		switch (GameManager.Instance.CurrentGameState) {
		case GameState.Bank:
			PlayEffect (EffectType.GetCoinsBank);
			break;
		case GameState.Daily:
			PlayEffect (EffectType.GetCoins);
			break;
		}

		GUIPopup popup = GUIPopupManager.Instance.ActivePopup;
		if (popup != null && UniversalScreen != null && UniversalScreen.PopupsWithCoins.Contains (popup.TypePopup)) {
			PlayEffect (EffectType.GetCoinsPopup);
		}
	}
    #endregion
    
    #region GameManager
    private void GameManager_OnGameStateChanged (GameState prev, GameState next) {
		bool isMenu = next == GameState.Menu;

		if (isMenu) {
			shopSpriteControl.Show ();
		} else {
			shopSpriteControl.Hide ();
		}
		
		// The collider follows the state, so the bar is clickable only in the menu.
		coinsButtonCollider.enabled = isMenu;
	}
    #endregion

    #region CoinsButton
    private void CoinsButton_OnClick () {
		GameManager.Instance.CurrentGameState = GameState.Bank;
	}
    #endregion
    
    #region GUIPopup
    private void GUIPopup_OnShow (GUIPopup obj) {
		shopSpriteControl.Hide ();
	}
	
	private void GUIPopup_OnHideEvent (GUIPopup obj) {
		if (GameManager.Instance.CurrentGameState == GameState.Menu) {
			shopSpriteControl.Show ();
		}
	}
    #endregion

    #endregion
}
