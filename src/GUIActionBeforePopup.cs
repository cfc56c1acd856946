/*
 * Holds a color tween reference; its enable, disable and popup handlers do nothing.
 */
using UnityEngine;

public class GUIActionBeforePopup : MonoBehaviour {
	[SerializeField] private TweenColor darkSprite;
	
	void OnEnable () {
	}
	
	void OnDisable () {
	}
	
	private void GUIPopupManager_OnPopupShow() {
	}
}
