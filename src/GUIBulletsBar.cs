/*
 * Shows the level's score and remaining bullets. Bullets appear as a count label and a row of
 * sprites colored by the share of the weapon's starting bullets still left. When that share falls
 * below criticalBulletsValue, a critical color applies and a looping effect shows. Entering Game
 * or Pause re-reads the start count and redraws; other states and a mission-reward popup hide the
 * effect.
 */
using UnityEngine;

public class GUIBulletsBar : MonoBehaviour {
	[SerializeField] private tk2dTextMesh scoreLabel;

	[Header("Bullets")]
	[SerializeField] private tk2dSprite[] bulletsSprites;
	[SerializeField] private Color activeBulletColor;
	[SerializeField] private Color criticalBulletColor;
	[SerializeField] private Color disableBulletColor;
	[SerializeField] private float criticalBulletsValue;
	[SerializeField] private tk2dTextMesh bulletsCountLabel;
	[SerializeField] private Transform effectTransform;
	[SerializeField] private TweenScale scaleTweener;
	private float startBulletsCount;
	private GameObject criticalEffect;
	/// <summary>
	/// Starts true so the first assignment of false passes the change check, which creates the
	/// effect and hides it.
	/// </summary>
	private bool isCritical = true;

	private bool IsCritical { 
		set {
			if (isCritical != value) {
				isCritical = value;
				CriticalEffect.SetActive (isCritical);
			}
		} 
	}
	
	/// <summary>
	/// Created on first access and destroyed in OnDisable; a destroyed Unity object compares equal
	/// to null, so the next access creates a new one.
	/// </summary>
	private GameObject CriticalEffect {
		get {
			if (criticalEffect == null) {
				criticalEffect = EffectManager.Instance.PlayEffectWith (EffectType.BulletsEndIdle, effectTransform);
				criticalEffect.transform.localScale *= GameManager.RetinaMultiplier;
			}
			return criticalEffect;
		}
	}

	void Start () {
		scaleTweener.enabled = false;
		startBulletsCount = LevelManager.Instance.CurrentLevel.CurrentWeapon.StartBulletsCount;
		Level_OnBulletsCountChange (LevelManager.Instance.CurrentLevel.BulletsCount, false);
		IsCritical = false;
	}
	
	void OnEnable () {
		scaleTweener.enabled = false;
		
		Level.OnBulletsCountChange += Level_OnBulletsCountChange;
		Level.OnScoreChange += Level_OnScoreChange;
		GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
		GUIPopup.OnShow += GuiPopup_OnShow;
	}

	void OnDisable () {
		Level.OnBulletsCountChange -= Level_OnBulletsCountChange;
		Level.OnScoreChange -= Level_OnScoreChange;
		GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
		GUIPopup.OnShow -= GuiPopup_OnShow;
		
		Destroy (criticalEffect);
	}
	
	private void Level_OnBulletsCountChange (int count, bool isFullBar) {
		bulletsCountLabel.text = count.ToString ();
		// With 30 start bullets and criticalBulletsValue 0.2, 5 bullets gives 0.167 (critical) and
		// 6 gives 0.2 (not critical).
		IsCritical = (count / startBulletsCount < criticalBulletsValue);
		bulletsCountLabel.color = isCritical ? criticalBulletColor : activeBulletColor;
		
		for (int i = 0; i < bulletsSprites.Length; i++) {
			// Sprite i is lit when i is below share times sprite count: 15 of 30 bullets with 10
			// sprites lights sprites 0 to 4.
			bulletsSprites [i].color = i < count / startBulletsCount * bulletsSprites.Length ? (isCritical ? criticalBulletColor : activeBulletColor) : disableBulletColor;
		}
		
		// A full bar replays the scale tween from its start.
		if (isFullBar) {
			scaleTweener.ResetTween ();
			scaleTweener.enabled = true;
		}
	}

	private void Level_OnScoreChange (int score) {
		scoreLabel.text = score.ToString ();
	}
	
	private void GameManager_OnGameStateChanged (GameState prev, GameState next) {
		switch (next) {
		case GameState.Game:
		case GameState.Pause:
			startBulletsCount = LevelManager.Instance.CurrentLevel.CurrentWeapon.StartBulletsCount;
			Level_OnBulletsCountChange (LevelManager.Instance.CurrentLevel.BulletsCount, false);
			// Set directly because the IsCritical setter skips the effect when the flag has not
			// changed.
			CriticalEffect.SetActive (isCritical);
			break;
		default:
			IsCritical = false;
			CriticalEffect.SetActive (false);
			break;
		}
	}
	
	private void GuiPopup_OnShow (GUIPopup guiPopup) {
		if (guiPopup.TypePopup == PopupType.MissionReward) {
			CriticalEffect.SetActive (false);
		}
	}
}
