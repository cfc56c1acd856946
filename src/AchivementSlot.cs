/*
 * Shows one achievement in a grid. Init asks the progress manager for the current and needed
 * values and turns them into a progress-bar fill. Whether that fill reached exactly 1 decides
 * between the colored sprite with a frame and the gray sprite with the bar. Clicking the slot
 * disables input and opens the achievement popup with this slot, its text and both values. Input
 * comes back once an achievement popup reports that it is shown.
 */
using UnityEngine;
using System;
using System.Text;
using System.Linq;

public class AchivementSlot : MonoBehaviour {
	[SerializeField] private tk2dProgressBar progressBar;
	[SerializeField] private GameObject progressLayout;
	[SerializeField] private tk2dSprite achievementSprite;
	[SerializeField] private GameObject frameSprite;
	[SerializeField] private GameObject blackProgress;
	[SerializeField] private tk2dUIItem achievementButton;
	[SerializeField] private BoxCollider buttonCollider;
	[SerializeField] private Transform[] multiplierObjects;

	public BoxCollider ButtonCollider { get { return buttonCollider; } }
	public GameObject BlackProgress { get { return blackProgress; } }
	
	private int index;
	private AchivementInfo info;
	private AchievementProgress progress;
	private ProgressManager cachedProgressManager;
	
	/// <summary>
	/// Looks up ProgressManager.Instance on first use and reuses the cached reference afterwards.
	/// </summary>
	protected ProgressManager CachedProgressManager {
		get {
			if (cachedProgressManager == null) {
				cachedProgressManager = ProgressManager.Instance;
			}
			return cachedProgressManager;
		}
	}

	/// <summary>
	/// Subscriptions are paired with OnDisable, so a disabled slot receives no clicks or popup
	/// events.
	/// </summary>
	void OnEnable () {
		achievementButton.OnClick += Button_OnClick;
		GUIPopup.OnShow += GUIPopup_OnShow;
	}
	
	void OnDisable () {
		achievementButton.OnClick -= Button_OnClick;
		GUIPopup.OnShow -= GUIPopup_OnShow;
	}

	public void Init (AchivementInfo info, int index) {
		this.info = info;
		this.index = index;
		
		progress = CachedProgressManager.AchivementProgressByType (info.type, info.value);
		// Subtracting 0.049 before rounding to one decimal keeps the bar short of full until the
		// goal is met: 19/20 = 0.95 becomes 0.901 and rounds to 0.9, while 20/20 becomes 0.951 and
		// rounds to 1.0.
		progressBar.fillAmount = (float)Math.Round ((float)progress.CurrentValue / (float)progress.NeedValue - .049f, 1);

		// The bar layout shows only while the fill is not exactly 1; a completed achievement shows
		// the frame instead.
		progressLayout.SetActive (progressBar.fillAmount != 1f);
		progressLayout.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;

		frameSprite.SetActive (progressBar.fillAmount == 1f);
		blackProgress.SetActive (false);

		// An incomplete achievement uses the sprite named by the base name with "_gray" appended.
		StringBuilder spiteName = new StringBuilder (info.spriteName);
		if (progressBar.fillAmount != 1f) {
			spiteName.Append (GRAY_POSTFIX);
		}
		achievementSprite.SetSprite (spiteName.ToString ());

		foreach (var item in multiplierObjects) {
			item.localPosition *= GameManager.RetinaMultiplier;
		}
	}
	
	public void SetColliderSize (Vector2 size) {
		buttonCollider.size = size.ToVector3 ();
	}

	private static string GRAY_POSTFIX = "_gray";

	private void Button_OnClick () {
		// Input stays disabled for this slot until GUIPopup_OnShow sees an achievement popup
		// shown.
		GUIManager.InputDisable (this);
		
		var popup = GUIManager.ShowPopup (PopupType.Achievement) as AchievementPopup;
		if (popup != null) {
			string text = info.text;
			// For EstimateGame achievements ".android" is appended to the text passed to the
			// popup.
			if (info.type == AchivementType.EstimateGame) {
				text += ".android";
			}
			
			popup.SetInfo (this, text, progress.CurrentValue, progress.NeedValue);
		}
	}
	
	private void ClaimButton_OnClick () {
		CachedProgressManager.ClaimAchievement (info.type, index);
		Init (info, index);
	}

	private void GUIPopup_OnShow (GUIPopup popup) {
		if (popup.TypePopup == PopupType.Achievement) {
			GUIManager.InputEnable (this);
		}
	}
}
