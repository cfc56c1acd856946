/*
 * One gun entry on the missions screen. The entrance tween stays off from Awake until InitGunSlot
 * sets the weapon sprite, shifts the tween's begin position and starts it. Hiding the missions
 * screen rewinds the tween to its begin state.
 */
using UnityEngine;

public class MissionGunSlot : MonoBehaviour {
	[SerializeField] private tk2dSprite gunSprite;
	[SerializeField] private TweenPosition startTween;
	[SerializeField] private GameObject inheritLayout;
	
	public GameObject InheritLayout {
		get {
			return inheritLayout;
		}
	}

	void Awake () {
		startTween.enabled = false;
	}
	
	void OnEnable () {
		GUIScreen.OnHide += GUIScreen_OnHide;
	}
	
	void OnDisable () {
		GUIScreen.OnHide -= GUIScreen_OnHide;
	}

	public void InitGunSlot (GUIWeapon weapon, Vector3 positionDelta) {
		gunSprite.SetSprite (weapon.WeaponSpriteName);
		startTween.beginPosition += positionDelta;
		startTween.enabled = true;
	}
	
	private void GUIScreen_OnHide (GUIScreen screen) {
		if (screen.Type == ScreenType.Missions) {
			startTween.SetBeginState ();
		}
	}
}
