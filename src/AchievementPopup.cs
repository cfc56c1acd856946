/*
 * Shows an achievement's progress in a popup. SetInfo writes a localised text plus a "current /
 * max" line and places a copy of the given slot under progressParent, with its button collider
 * off. Hide destroys that copy after a short delay.
 */
using System;
using System.Text;
using UnityEngine;

public class AchievementPopup : GUIPopup
{
	public override void Hide()
	{
		base.Hide();
		UnityEngine.Object.Destroy(this.progressObject.gameObject, 0.3f);
	}

	public void SetInfo(AchivementSlot progress, string infoText, float currentValue, float maxValue)
	{
		StringBuilder stringBuilder = new StringBuilder(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(infoText));
		stringBuilder.Append("\n");
		// The shown current value is clamped into 0..max, so 12 of 10 reads "10 / 10".
		stringBuilder.Append(Mathf.Clamp(currentValue, 0f, maxValue));
		stringBuilder.Append(" / ");
		stringBuilder.Append(maxValue);
		this.infoLabel.text = stringBuilder.ToString();
		this.progressObject = UnityEngine.Object.Instantiate<AchivementSlot>(progress, this.progressParent);
		this.progressObject.transform.localScale = this.newScale;
		this.progressObject.transform.localPosition = Vector3.zero;
		this.progressObject.ButtonCollider.enabled = false;
		this.progressObject.BlackProgress.SetActive(true);
	}

	[SerializeField]
	private Vector3 newScale;

	[SerializeField]
	private Transform progressParent;

	[SerializeField]
	private tk2dTextMesh infoLabel;

	private AchivementSlot progressObject;
}
