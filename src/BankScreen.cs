/*
 * Shows the shop as a vertical list of bank slot prefabs, instantiated once in Awake in serialized
 * order and stored by row index. Heights, spacing and offsets are scaled by the retina multiplier.
 * If GUIManager.ScrollGunType is not None, Awake scrolls to the slot selling that gun and then
 * resets the value to None, so the request applies only once. Back returns to the previous game
 * state, and each enable logs a shop-opened analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class BankScreen : GUIScreen
{
    /// <summary>
    /// This and the next three properties scale serialized layout values by the retina multiplier.
    /// </summary>
    private float ItemHeight
    {
        get
        {
            return itemHeight * GameManager.RetinaMultiplier;
        }
    }

    private float SpaceBetweenBlocks
    {
        get
        {
            return spaceBetweenBlocks * GameManager.RetinaMultiplier;
        }
    }

    private Vector3 PositionDelta
    {
        get
        {
            return deltaPosition * GameManager.RetinaMultiplier;
        }
    }

    private float GradientOffset
    {
        get
        {
            return gradientOffset * GameManager.RetinaMultiplier;
        }
    }

    [SerializeField]
    private tk2dUIItem backButton;
    [SerializeField]
    private GUILayoutCell slotsRoot;
    [SerializeField]
    private BankSlot bankSlotPrefab;
    [SerializeField]
    private List<BankSlot> bankItems;
    [SerializeField]
    private float itemHeight;
    [SerializeField]
    private float spaceBetweenBlocks;
    [SerializeField]
    private Vector3 deltaPosition;
    [SerializeField]
    private tk2dUIScrollView scrollView;
    [SerializeField]
    private Transform scrollParent;
    [SerializeField]
    private float gradientOffset = 50f;

    private Dictionary<int, BankSlot> slots = new Dictionary<int, BankSlot>();

    void Awake()
    {
        InitSlots();

        if (GUIManager.Instance.ScrollGunType != GunType.None)
        {
            ScrollToWeapon(GUIManager.Instance.ScrollGunType);
            GUIManager.Instance.ScrollGunType = GunType.None;
        }
    }

    void OnEnable()
    {
        Analytics.CustomEvent(AnalyticsKeys.SHOP_SCREEN_OPENED);
        backButton.OnClick += BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += BackButton_OnClick;
    }

    void OnDisable()
    {
        backButton.OnClick -= BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= BackButton_OnClick;
    }

    private void InitSlots()
    {
        // This counts two fewer items than the list, then adds one spacing. For example, with 5
        // items, height 100 and spacing 10 at multiplier 1, the length is 110 * 3 + 10 = 340
        // before the extra terms.
        scrollView.contentLength = (ItemHeight + SpaceBetweenBlocks) * (bankItems.Count - 2) + SpaceBetweenBlocks;
        scrollView.contentLength += GUIManager.GetScrollLenghtIpadAddedHeight() + GradientOffset;
        scrollView.contentLength += Mathf.Abs(GUIManager.OffsetFromIphone5S);

        var rowDelta = 0;

        for (var i = 0; i < bankItems.Count; i ++)
        {
            var slot = Instantiate(bankItems[i], scrollParent);
            // Init receives the row-scaled delta, the layout cell by reference and the row index.
            slot.Init(rowDelta * PositionDelta, ref slotsRoot, rowDelta);
            // Each row sits (height + spacing) * row below the origin. With 100 and 10, row 2
            // lands at y = -220.
            slot.transform.localPosition = Vector3.zero + Vector3.down * (ItemHeight + SpaceBetweenBlocks) * rowDelta;
            // The keys run from 0 to Count - 1 in list order, which ScrollToWeapon relies on for
            // its Count - 1 and Count - 2 lookups.
            slots.Add(rowDelta, slot);

            rowDelta ++;
        }
    }

    private void ScrollToWeapon(GunType type)
    {
        foreach (var slot in slots)
        {
            // The as cast yields null for store items that are not gun items, so those slots are
            // skipped.
            var store = (slot.Value.StoreItem as GunStoreItem);

            if (store != null)
            {
                foreach (var gunType in store.Types)
                {
                    if (gunType == type)
                    {
                        // A match on the last slot scrolls to the second-to-last slot instead. The
                        // break stops checking the remaining types of this store only.
                        scrollView.ScrollTo(slot.Key == slots.Count -1 ? slots[slots.Count -2].transform : slot.Value.transform, 20);
                        break;
                    }
                }
            }
        }
    }

    private void BackButton_OnClick()
    {
        GameManager.Instance.CurrentGameState = GameManager.Instance.PreviousGameState;
    }

    private void BankSlot_EnablePurchaseAnimation(bool isEnable)
    {
        GUIManager.ShowLoader(isEnable);
    }
}
