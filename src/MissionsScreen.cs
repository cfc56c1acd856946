/*
 * Builds the challenges list once, in Awake. For each weapon that has missions, it places a gun
 * header and then one slot per mission level, in rows of blockInRow, stacking everything downward
 * inside the scroll view while growing its contentLength. Serialized sizes are base values, read
 * through properties that multiply them by GameManager.RetinaMultiplier. OnEnable clears the
 * challenges alert flag, and both the back button and Android back return to the menu.
 */
using UnityEngine;

public class MissionsScreen : GUIScreen {
    [Header("Screen Settings")]
    [SerializeField]
    private float startContentLength = -380;
    [SerializeField]
    private float blockInRow = 3;
    [SerializeField]
    private float spaceBetweenGuns = 60;
    [SerializeField]
    private float spaceBetweenGunAndSlots = 25;
    [SerializeField]
    private float gradientOffset = 50;

    [SerializeField]
    tk2dUIItem backButton;

    [SerializeField]
    Transform missionsRootTransform;

    [SerializeField]
    MissionSlot missionPrefab;

    [SerializeField]
    MissionGunSlot missionGunPrefab;

    [SerializeField]
    GUILayoutCell rootContentCell;

    [SerializeField]
    tk2dUIScrollView scrollView;

    [SerializeField]
    private Vector2 slotSize;

    [SerializeField]
    private Vector2 spaceBetweenBlocks;

    [SerializeField]
    private Vector3 positionDelta;

    private MissionManager missionManager;

    /// <summary>
    /// Each of these properties scales a serialized base value by RetinaMultiplier; for example, a
    /// slotSize.y of 100 with a multiplier of 2 gives 200.
    /// </summary>
    private Vector2 SlotSize {
        get {
            return slotSize * GameManager.RetinaMultiplier;
        }
    }

    private Vector2 SpaceBetweenBlocks {
        get {
            return spaceBetweenBlocks * GameManager.RetinaMultiplier;
        }
    }

    private MissionManager MissionManager {
        get {
            if (missionManager == null) {
                missionManager = SingletonMonoBehaviour<MissionManager>.Instance;
            }
            return missionManager;
        }
    }

    private Vector3 PositionDelta {
        get {
            return positionDelta * GameManager.RetinaMultiplier;
        }
    }

    private float SpaceBetweenGunAndSlots {
        get {
            return spaceBetweenGunAndSlots * GameManager.RetinaMultiplier;
        }
    }

    private float SpaceBetweenGuns {
        get {
            return spaceBetweenGuns * GameManager.RetinaMultiplier;
        }
    }

    private float StartContentLength {
        get {
            return startContentLength * GameManager.RetinaMultiplier;
        }
    }

    private float GradientOffset {
        get {
            return gradientOffset * GameManager.RetinaMultiplier;
        }
    }

    private void Awake() {
        InitMissions();
    }

    private void OnEnable() {
        backButton.OnClick += BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += BackButton_OnClick;
        // Opening this screen clears the flag that MenuScreen reads for its challenges badge on
        // its next OnEnable.
        SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlertOnChellengesButton = false;
    }

    private void OnDisable() {
        backButton.OnClick -= BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= BackButton_OnClick;
    }

    private void InitMissions() {
        // Width of one full row is N slots plus N−1 gaps. With width 100, gap 20 and 3 per row,
        // that is 120·3−20 = 340, so on a 640-wide screen the row starts at x = 150 and is
        // centred.
        float rowWidth = (SlotSize.x + SpaceBetweenBlocks.x) * blockInRow - SpaceBetweenBlocks.x;
        float startContentPositionX = (ScreenDimentions.Width - rowWidth) / 2;

        int totalRowCount = 0;
        // contentLength doubles as the running y cursor: each item is placed at its current value,
        // going down, and then the cursor grows past that item.
        scrollView.contentLength = SpaceBetweenGuns + (GameManager.IsIpad ? 50 : 0f);
        int oldMissionStar = 0;
        MissionType oldMissionType = MissionType.None;
        GunType oldGunType = GunType.None;
        int oldMissionLevel = 0;
        bool isOldMissionType = MissionManager.LoadOldMissionStar(ref oldMissionType, ref oldGunType,ref oldMissionLevel, ref oldMissionStar);

        foreach (GUIWeapon gunSettings in SingletonMonoBehaviour<ContentManager>.Instance.AllGUIWeapons) {
            MissionGunInfo gun = MissionManager.MissionByGun(gunSettings.GunType);
            // MissionByGun reports GunType.None for weapons without missions; those get no header
            // and add no length.
            if (gun.GunType != GunType.None) {
                MissionGunSlot missionGunSlot = Instantiate(missionGunPrefab, missionsRootTransform);
                missionGunSlot.InitGunSlot(gunSettings, (PositionDelta * totalRowCount));
                missionGunSlot.transform.localPosition = Vector3.down * scrollView.contentLength;

                scrollView.contentLength += SlotSize.y + SpaceBetweenGunAndSlots;
                totalRowCount++;

                int insideSlotCounter = 0;
                int slotNumber = 1;

                foreach (MissionSettings missionSetting in gun.MissionSettings) {
                    foreach (MissionLevelSettings levelSettings in missionSetting.SettingsByLevel) {

                        MissionSlot missionSlot = Instantiate(missionPrefab, missionsRootTransform);

                        int loadMissionStar = MissionManager.LoadMissionStar(missionSetting.MissionType, gunSettings.GunType, levelSettings.Level);
                        // The earlier stored count replaces the loaded one only for the single
                        // slot matching the type, gun and level that LoadOldMissionStar returned;
                        // every other slot gets its loaded count, so the clear below can fire only
                        // for that slot.
                        int starCount = isOldMissionType && oldMissionType == missionSetting.MissionType && oldGunType == gunSettings.GunType && oldMissionLevel == levelSettings.Level ? oldMissionStar : loadMissionStar;

                        if (loadMissionStar != starCount) {
                            SingletonMonoBehaviour<MissionManager>.Instance.ClearMissionStar();
                        }

                        missionSlot.ParentGunHeight = missionGunSlot.transform.localPosition.y;
                        // InitSlot receives both the loaded and the displayed count, plus
                        // PositionDelta scaled by the number of rows above it, so each lower row
                        // gets a larger offset.
                        missionSlot.InitSlot(slotNumber, loadMissionStar, starCount, levelSettings, gunSettings, MissionManager.MissionBaseFromType(missionSetting.MissionType), PositionDelta * totalRowCount);
                        missionSlot.transform.localPosition = Vector3.down * scrollView.contentLength + Vector3.right * ((SlotSize.x + SpaceBetweenBlocks.x) * insideSlotCounter + startContentPositionX);
                        rootContentCell.LayoutHandlerObjects.Add(missionSlot.InheritLayout);

                        insideSlotCounter++;
                        slotNumber++;

                        // Wraps to a new row after blockInRow slots.
                        if (insideSlotCounter == blockInRow) {
                            insideSlotCounter = 0;
                            scrollView.contentLength += SlotSize.y + SpaceBetweenBlocks.y;
                            totalRowCount++;
                        }
                    }
                }
                // A partial last row advances as a full one does.
                if (insideSlotCounter != 0) {
                    scrollView.contentLength += SlotSize.y + SpaceBetweenBlocks.y;
                    totalRowCount++;
                }
                // The trailing row gap is swapped for the gun gap. With 7 levels at 3 per row, the
                // rows of 3, 3 and 1 give three row advances, and this line then adjusts the last
                // one's gap.
                scrollView.contentLength += SpaceBetweenGuns - SpaceBetweenBlocks.y;
                rootContentCell.LayoutHandlerObjects.Add(missionGunSlot.InheritLayout);
            }
        }

        // The total is trimmed by six rows' height, then extended by the iPad height, the gradient
        // offset, 120 scaled units while ads are not removed, and the absolute iPhone offset.
        scrollView.contentLength -= (SlotSize.y + SpaceBetweenBlocks.y) * 6;
        scrollView.contentLength += GUIManager.GetScrollLenghtIpadAddedHeight() + GradientOffset;
        scrollView.contentLength += SingletonMonoBehaviour<ProgressManager>.Instance.NoAdsBought ? 0 : 120 * GameManager.RetinaMultiplier;
        scrollView.contentLength += Mathf.Abs(GUIManager.OffsetFromIphone5S);

        // A saved height restores the scroll position, then is reset to 0 so it applies only to
        // this build; a value of 0 itself means nothing was saved.
        if (MissionManager.SavedScrollHeight != 0f) {
            missionsRootTransform.localPosition = Vector3.up * (-MissionManager.SavedScrollHeight - SpaceBetweenGuns) + Vector3.back * 20f;
            MissionManager.SavedScrollHeight = 0;
        }
    }

    private void BackButton_OnClick() {
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
    }
}
