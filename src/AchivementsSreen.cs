/*
 * Builds the achievement grid once, in Awake, and handles leaving the screen. One slot is created
 * for every entry in every list from the progress manager's achievement infos, laid out three per
 * row. The scroll length comes from a fixed base plus device-related and ad-related additions, not
 * from the slot count. The back button and Android back both return to the menu.
 */
using UnityEngine;

public class AchivementsSreen : GUIScreen
{
    /// <summary>
    /// The serialized size scaled by the retina multiplier. It sets both the slot spacing and each
    /// slot's collider size.
    /// </summary>
    private Vector2 ElementSize
    {
        get
        {
            return elementSize * GameManager.RetinaMultiplier;
        }
    }

    private static float SCROLL_SIZE = 1420f;

    [SerializeField]
    private AchivementSlot slotPrefab;
    [SerializeField]
    private tk2dUIItem backButton;
    [SerializeField]
    private Vector2 elementSize;
    [SerializeField]
    private Transform contentRoot;
    [SerializeField]
    private tk2dUIScrollView scroll;

    void Awake()
    {
        InitSlots();
    }

    void OnEnable()
    {
        backButton.OnClick += BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += BackButton_OnClick;
        // Opening the screen clears the progress flag that asks for an alert on the achievements
        // button.
        ProgressManager.Instance.ShouldViewAlertOnAchievementButton = false;
    }

    void OnDisable()
    {
        backButton.OnClick -= BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= BackButton_OnClick;
    }

    private void InitSlots()
    {
        var infos = ProgressManager.Instance.AchivementInfos;

        // The retina-scaled base, plus the iPad extra, plus 200 scaled units when no-ads is not
        // bought, plus the absolute iPhone 5S offset.
        scroll.contentLength = SCROLL_SIZE * GameManager.RetinaMultiplier;
        scroll.contentLength += GUIManager.GetScrollLenghtIpadAddedHeight();
        scroll.contentLength += ProgressManager.Instance.NoAdsBought ? 0: 200 * GameManager.RetinaMultiplier;
        scroll.contentLength += Mathf.Abs(GUIManager.OffsetFromIphone5S);

        var row = 0;
        var col = 0;
        // Row and column carry across lists, so a new list continues on the current row. The index
        // passed to Init is the position inside its own list.
        foreach (var info in infos)
        {
            for (var i = 0; i < info.Value.Count; i++)
            {
                var slot = Instantiate(slotPrefab, contentRoot);
                // The offset col - 1 centres the three columns at -1, 0 and +1 element widths. For
                // example, the fourth slot has col 0 and row 1, giving (-w, -h).
                slot.transform.localPosition = new Vector3((col - 1) * ElementSize.x, -row * ElementSize.y);
                slot.Init(info.Value[i], i);
                slot.SetColliderSize(ElementSize);
                col ++;

                if (col == 3)
                {
                    col = 0;
                    row++;
                }
            }
        }
    }

    private void BackButton_OnClick()
    {
        GameManager.Instance.CurrentGameState = GameState.Menu;
    }
}
