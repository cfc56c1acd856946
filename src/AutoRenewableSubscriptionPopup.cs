/*
 * Shows the subscription offer popup and keeps its price labels, purchase flow and ad banner in
 * step with the shop. Button and shop-event handlers are attached in OnEnable and removed in
 * OnDisable. Show fills every label through SetPrice and hides a visible banner, and Hide restores
 * it. SetPrice runs again whenever the shop reports its items, so labels start with a fallback or
 * loading animation and are rewritten once prices are known. Purchases go through
 * PurchaseSubscription, which locks input until the Buy callback refuses the purchase or a shop
 * failure or success event releases it.
 */
using UnityEngine;

public class AutoRenewableSubscriptionPopup : GUIPopup
{
    /// <summary>
    /// Width per character used in SetPrice to size each price cell; MAX_CHAR_VALUE caps how many
    /// characters count toward that width.
    /// </summary>
    private const int ONE_CHAR_CELL_SIZE = 9;
    private const int MAX_CHAR_VALUE = 9;
    private const string ONE_WEEK_TEXT_KEY = "subscription.oneweek.label";
    private const string START_FOR_FREE_KEY = "subsctiption.startforfree.label";
    private const string ONE_YEAR_TEXT_KEY = "subscription.oneyear.label";
    private const string ONE_MONTH_TEXT_KEY = "subscription.onemonth.label";
    private const string START_FREE_TRIAL_KEY = "ui.popup.autoRenewableSubscriptionPopup.startFreeTrialLabel";

    /// <summary>
    /// Opened in the in-app web view by the three legal buttons, each with the localized title from
    /// the matching key below.
    /// </summary>
    private const string AUTO_RENEWABLE_SUBSCRIPTION_URL = "https://www.studio.example/auto-renewable-subscription-android/";

    private const string PRIVACY_POLICY_URL = "http://www.studio.example/privacy-policy-mobile/";
    
    private const string TERM_OF_USE_URL = "http://www.studio.example/terms-of-use-mobile/";

    private const string AUTO_RENEWABLE_SUBSCRIPTION_TITLE_KEY = "subscription.autorenewablesubscription";
    
    private const string PRIVACY_POLICY_TITLE_KEY = "subscription.privacypolicy";
    
    private const string TERM_OF_USE_TITLE_KEY = "subscription.termsofuse";

    /// <summary>
    /// Remote settings key whose non-empty value replaces the subscribe button label on the
    /// AutoRenewableSubscription1st popup.
    /// </summary>
    private const string REMOTE_SETTINGS_TEXT_KEY = "SubscriptionStartText";

    /// <summary>
    /// Active only while ShopManager has not yet received all items; SetPrice toggles them on every
    /// call.
    /// </summary>
    [SerializeField] private GameObject[] listOfLoadPriceAnimations;

    [SerializeField] private tk2dUIScrollView scrollView;

    [SerializeField] private tk2dTextMesh[] subscriptionPrice;
    /// <summary>
    /// Every cell is sized from subscriptionPrice[0], so subscriptionPrice needs at least one
    /// element whenever cells are assigned.
    /// </summary>
    [SerializeField] private GUILayoutCell[] subscriptionPriceCell;

    [SerializeField] private tk2dUIItem[] subscribeButtons;
    [SerializeField] private tk2dUIItem[] autoRenewableSubscriptionButtons;
    [SerializeField] private tk2dUIItem[] privacyPolicyButtons;
    [SerializeField] private tk2dUIItem[] termsOfUseButtons;
    
    [SerializeField] private GameObject idleEffectPrefab;
    [SerializeField] private Transform idleEffectParent;

    /// <summary>
    /// Collapsed to zero size and blanked unconditionally in Awake, before the first layout.
    /// </summary>
    [SerializeField] private GUILayoutCell[] androidHideCells;
    [SerializeField] private tk2dTextMesh[] androidHideLabels;
    [SerializeField] private tk2dTextMesh subscribeButtonLabel;

    [SerializeField] private tk2dUIItem[] oneYearButtons;
    [SerializeField] private tk2dTextMesh[] oneYearButtonLabels;
    [SerializeField] private tk2dUIItem[] oneMonthButtons;
    [SerializeField] private tk2dTextMesh[] oneMonthButtonLabels;
    [SerializeField] private tk2dUIItem[] oneWeekButtons;
    [SerializeField] private tk2dTextMesh[] oneWeekButtonLabels;

    /// <summary>
    /// Toggled only for the AutoRenewableSubscriptionFull popup type; see SetPrice.
    /// </summary>
    [SerializeField] private GameObject weekGameObject;
    [SerializeField] private GameObject trialGameObject;

    /// <summary>
    /// Cached in Awake and used by both the subscribe and one-week buttons, for the price labels
    /// and when matching a successful purchase.
    /// </summary>
    private SubscriptionStoreItem subscriptionStoreItemWeekly;
    /// <summary>
    /// True only while this popup has hidden a banner that Hide should bring back.
    /// </summary>
    private bool wasBanner;

    private void Awake()
    {
        for (int i = 0; i < androidHideCells.Length; i++)
        {
            androidHideCells[i].SizeValue = 0f;
        }

        for (int i = 0; i < androidHideLabels.Length; i++)
        {
            androidHideLabels[i].text = string.Empty;
        }

        // Caching here, before OnEnable and Show, lets SetPrice and the click handlers use the
        // weekly item from the first call.
        subscriptionStoreItemWeekly = ShopManager.Instance.WeeklySubscriptionStoreItem;
    }

    private void Start()
    {
        InitializeIdleEffect();

        // Adds room for each popup variant: 60 for the 1st type and 80 for the other two. Other
        // types keep their serialized length.
        if (TypePopup == PopupType.AutoRenewableSubscription1st)
        {
            scrollView.contentLength += 60;
        }
        else if (TypePopup == PopupType.AutoRenewableSubscription)
        {
            scrollView.contentLength += 80;
        }
        else if (TypePopup == PopupType.AutoRenewableSubscriptionFull)
        {
            scrollView.contentLength += 80;
        }

        // Scaling after the additions doubles the extra room too, e.g. a length of 400 on the 1st
        // type becomes (400 + 60) * 2 = 920 on retina.
        scrollView.contentLength *= tk2dSystem.IsRetina ? 2 : 1;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Each subscription here is mirrored in OnDisable; without that, re-enabling the popup
        // would attach the handler again and fire it twice per click.
        for (int i = 0; i < subscribeButtons.Length; i++)
        {
            subscribeButtons[i].OnClick += SubscriptionButton_OnClick;
        }

        for (int i = 0; i < autoRenewableSubscriptionButtons.Length; i++)
        {
            autoRenewableSubscriptionButtons[i].OnClick += AutoRenewableSubscriptionButton_OnClick;
        }

        for (int i = 0; i < privacyPolicyButtons.Length; i++)
        {
            privacyPolicyButtons[i].OnClick += PrivacyPolicyButton_OnClick;
        }

        for (int i = 0; i < termsOfUseButtons.Length; i++)
        {
            termsOfUseButtons[i].OnClick += TermsOfUseButton_OnClick;
        }

        for (int i = 0; i < oneWeekButtons.Length; i++)
        {
            oneWeekButtons[i].OnClick += OneWeekButton_OnClick;
        }

        for (int i = 0; i < oneMonthButtons.Length; i++)
        {
            oneMonthButtons[i].OnClick += OneMonthButton_OnClick;
        }

        for (int i = 0; i < oneYearButtons.Length; i++)
        {
            oneYearButtons[i].OnClick += OneYearButton_OnClick;
        }

        // These are static events, so they outlive this popup and must be detached in OnDisable so
        // a disabled popup stops reacting to shop traffic.
        ShopManager.OnItemsRecieved += ShopManager_OnItemsRecieved;
        ShopManager.OnPurchaseFailed += ShopManager_OnPurchaseFailed;
        ShopManager.OnPurchaseSuccessful += ShopManager_OnPurchaseSuccessful;

        // Recorded on every enable, so the value reflects the most recently opened variant.
        ProgressManager.Instance.LastSubscriptionPopupType = TypePopup;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        for (int i = 0; i < subscribeButtons.Length; i++)
        {
            subscribeButtons[i].OnClick -= SubscriptionButton_OnClick;
        }

        for (int i = 0; i < autoRenewableSubscriptionButtons.Length; i++)
        {
            autoRenewableSubscriptionButtons[i].OnClick -= AutoRenewableSubscriptionButton_OnClick;
        }

        for (int i = 0; i < privacyPolicyButtons.Length; i++)
        {
            privacyPolicyButtons[i].OnClick -= PrivacyPolicyButton_OnClick;
        }

        for (int i = 0; i < termsOfUseButtons.Length; i++)
        {
            termsOfUseButtons[i].OnClick -= TermsOfUseButton_OnClick;
        }

        for (int i = 0; i < oneWeekButtons.Length; i++)
        {
            oneWeekButtons[i].OnClick -= OneWeekButton_OnClick;
        }

        for (int i = 0; i < oneMonthButtons.Length; i++)
        {
            oneMonthButtons[i].OnClick -= OneMonthButton_OnClick;
        }

        for (int i = 0; i < oneYearButtons.Length; i++)
        {
            oneYearButtons[i].OnClick -= OneYearButton_OnClick;
        }

        ShopManager.OnItemsRecieved -= ShopManager_OnItemsRecieved;
        ShopManager.OnPurchaseFailed -= ShopManager_OnPurchaseFailed;
        ShopManager.OnPurchaseSuccessful -= ShopManager_OnPurchaseSuccessful;
    }

    public override void Show(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        // Prices are filled before base.Show so the popup never appears with stale labels.
        SetPrice();

        if (AdvertisingManager.Instance.IsBannerShowing)
        {
            AdvertisingManager.Instance.HideBanner();
            wasBanner = true;
        }
        else
        {
            wasBanner = false;
        }

        base.Show(onFinished, immediately, delay, callInvokes);
    }

    public override void Hide(System.Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
    {
        if (TypePopup == PopupType.AutoRenewableSubscription1st)
        {
            ProgressManager.Instance.WasSuperFoolishPopupClosed = true;
        }

        // The banner comes back only if Show hid it and the player has not bought no-ads; clearing
        // the flag prevents a second Hide from showing it again.
        if (wasBanner && !ProgressManager.Instance.NoAdsBought)
        {
            AdvertisingManager.Instance.ShowBanner();
            wasBanner = false;
        }

        base.Hide(onFinished, immediately, delay, callInvokes);
    }

    private void InitializeIdleEffect()
    {
        // Called once from Start; the instance's scale is doubled on retina to match the doubled
        // content size.
        var go = Instantiate(idleEffectPrefab, idleEffectParent);
        go.transform.localScale *= tk2dSystem.IsRetina ? 2f : 1f;
    }

    /// <summary>
    /// The subscribe label is assigned in several steps and the last matching step wins:
    /// start-trial text first, then week plus price if no subscription is active and a trial was
    /// activated, then start-trial again on the Full popup if a trial is available, then the remote
    /// text on the 1st popup if non-empty.
    /// </summary>
    private void SetPrice()
    {
        bool isAllItemsReceived = ShopManager.Instance.IsAllItemsReceived;

        for (int i = 0; i < listOfLoadPriceAnimations.Length; i++)
        {
            listOfLoadPriceAnimations[i].SetActive(!isAllItemsReceived);
        }

        for (int i = 0; i < subscriptionPrice.Length; i++)
        {
            // An empty localized price, e.g. before the store answers, falls back to the fixed
            // literal so the label is never blank.
            subscriptionPrice[i].text = string.IsNullOrEmpty(subscriptionStoreItemWeekly.LocalizePrice) ? "7.99$" : subscriptionStoreItemWeekly.LocalizePrice;
        }

        for (int i = 0; i < subscriptionPriceCell.Length; i++)
        {
            // The character count is clamped to 4..9, so "7.99$" (5 chars) gives 5 * 9 = 45 times
            // RetinaMultiplier, a 2-char text still gets 36, and a 12-char text is capped at 81.
            subscriptionPriceCell[i].FixedSizeValue = Mathf.Clamp(subscriptionPrice[0].text.Length, 4, MAX_CHAR_VALUE) * ONE_CHAR_CELL_SIZE * GameManager.RetinaMultiplier;

            GUILayouter layouter = subscriptionPriceCell[i].CachedTransform.parent.GetComponent<GUILayouter>();
            if (layouter != null)
            {
                // The parent layout is refreshed through the Scheduler with zero delay instead of
                // being called directly, so it recomputes from the new fixed sizes.
                Scheduler.Instance.CallMethodWithDelay(this, layouter.UpdateLayout, 0f);
            }
        }

        subscribeButtonLabel.text = LocalisationManager.Instance.GetTextByKey(START_FREE_TRIAL_KEY);

        if (!SubscriptionManager.Instance.IsSubscriptionActive)
        {
            if (ShopManager.Instance.TrialActivated)
            {
                subscribeButtonLabel.text = LocalisationManager.Instance.GetTextByKey(ONE_WEEK_TEXT_KEY) + subscriptionStoreItemWeekly.LocalizePrice;
            }
        }

        if (TypePopup == PopupType.AutoRenewableSubscriptionFull)
        {
            bool trialAvaible = ShopManager.Instance.TrialAvailable;

            if (trialAvaible)
            {
                subscribeButtonLabel.text = LocalisationManager.Instance.GetTextByKey(START_FREE_TRIAL_KEY);
            }
            
            // Until all items arrive the Full popup always shows the week object, whatever the
            // trial availability says.
            if (isAllItemsReceived)
            {
                trialGameObject.SetActive(trialAvaible);
                weekGameObject.SetActive(!trialAvaible);
            }
            else
            {
                trialGameObject.SetActive(false);
                weekGameObject.SetActive(true);
            }
        }

        if (TypePopup == PopupType.AutoRenewableSubscription1st)
        {
            string remoteText = LLFirebaseManager.GetRemoteSettingsString(REMOTE_SETTINGS_TEXT_KEY);

            if (!string.IsNullOrEmpty(remoteText))
            {
                subscribeButtonLabel.text = remoteText;
            }
        }

        // These three loops write only once all items are received; before that the labels keep
        // whatever text they already had.
        for (int i = 0; i < oneYearButtonLabels.Length; i++)
        {
            if (isAllItemsReceived)
            {
                oneYearButtonLabels[i].text = LocalisationManager.Instance.GetTextByKey(ONE_YEAR_TEXT_KEY) + ShopManager.Instance.YearlySubscriptionStoreItem.LocalizePrice;
            }
        }

        for (int i = 0; i < oneMonthButtonLabels.Length; i++)
        {
            if (isAllItemsReceived)
            {
                oneMonthButtonLabels[i].text = LocalisationManager.Instance.GetTextByKey(ONE_MONTH_TEXT_KEY) + ShopManager.Instance.MonthlySubscriptionStoreItem.LocalizePrice;
            }
        }

        for (int i = 0; i < oneWeekButtonLabels.Length; i++)
        {
            if (isAllItemsReceived)
            {
                oneWeekButtonLabels[i].text = LocalisationManager.Instance.GetTextByKey(ONE_WEEK_TEXT_KEY) + ShopManager.Instance.WeeklySubscriptionStoreItem.LocalizePrice;
            }
        }
    }

    /// <summary>
    /// Hides first, then plays the purchase sound 0.05 s later through the Scheduler, which is
    /// given this popup.
    /// </summary>
    private void SuccessfulPurchase()
    {
        Hide();

        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            AudioManager.Instance.PlaySingleAudioWithKey("WEAPON_BUY");
        }, 0.05f);
    }

    /// <summary>
    /// A null item is ignored without locking input. Otherwise the popup stays locked after a
    /// successful Buy call until a shop failure or success event releases it.
    /// </summary>
    private void PurchaseSubscription(SubscriptionStoreItem subscriptionStoreItem)
    {
        if (subscriptionStoreItem != null)
        {
            GUIManager.InputDisable(this);
            GUIManager.ShowLoader(true);

            // A false callback means the purchase could not start, so the lock is released here
            // because no shop event will follow.
            subscriptionStoreItem.Buy((canMakePurchase) =>
            {
                if (!canMakePurchase)
                {
                    GUIManager.ShowLoader(false);
                    GUIManager.InputEnable(this);
                }
            });
        }
    }


    #region Events

    private void ShopManager_OnItemsRecieved()
    {
        SetPrice();
    }

    private void ShopManager_OnPurchaseFailed(StoreItem obj)
    {
        GUIManager.ShowLoader(false);
        GUIManager.InputEnable(this);
    }

    /// <summary>
    /// Input is released for any purchased item, but the popup closes only when the item ID matches
    /// one of the three subscription items.
    /// </summary>
    private void ShopManager_OnPurchaseSuccessful(StoreItem item, bool isPurchased)
    {
        GUIManager.ShowLoader(false);
        GUIManager.InputEnable(this);

        if (subscriptionStoreItemWeekly.ShopItemID == item.ShopItemID ||
            ShopManager.Instance.MonthlySubscriptionStoreItem.ShopItemID == item.ShopItemID ||
            ShopManager.Instance.YearlySubscriptionStoreItem.ShopItemID == item.ShopItemID)
        {
            SuccessfulPurchase();
        }
    }

    #endregion

    #region Handlers

    /// <summary>
    /// The main subscribe button and the one-week button buy the same cached weekly item.
    /// </summary>
    private void SubscriptionButton_OnClick()
    {
        PurchaseSubscription(subscriptionStoreItemWeekly);
    }

    private void OneWeekButton_OnClick()
    {
        PurchaseSubscription(subscriptionStoreItemWeekly);
    }

    private void OneMonthButton_OnClick()
    {
        PurchaseSubscription(ShopManager.Instance.MonthlySubscriptionStoreItem);
    }

    private void OneYearButton_OnClick()
    {
        PurchaseSubscription(ShopManager.Instance.YearlySubscriptionStoreItem);
    }

    private void AutoRenewableSubscriptionButton_OnClick()
    {
        // LocalizedStringOrSource supplies the web view title for the page.
        LLApplicationWebViewController.ShowUrlInApplication(AUTO_RENEWABLE_SUBSCRIPTION_URL, LocalisationManager.LocalizedStringOrSource(AUTO_RENEWABLE_SUBSCRIPTION_TITLE_KEY));
    }

    private void PrivacyPolicyButton_OnClick()
    {
        LLApplicationWebViewController.ShowUrlInApplication(PRIVACY_POLICY_URL, LocalisationManager.LocalizedStringOrSource(PRIVACY_POLICY_TITLE_KEY));
    }

    private void TermsOfUseButton_OnClick()
    {
        LLApplicationWebViewController.ShowUrlInApplication(TERM_OF_USE_URL, LocalisationManager.LocalizedStringOrSource(TERM_OF_USE_TITLE_KEY));
    }

    #endregion
}
