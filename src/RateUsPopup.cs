using UnityEngine;

/// <summary>
/// Rate offer: the rate button opens the store page and remembers the offer, so the game counts
/// as rated when the player comes back to it.
/// </summary>
public class RateUsPopup : GUIPopup
{
	private const string STORE_URL = "market://details?id=com.game";

	[SerializeField]
	private tk2dUIItem rateButton;

	protected override void OnEnable()
	{
		base.OnEnable();
		this.rateButton.OnClick += this.RateButton_OnClick;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.rateButton.OnClick -= this.RateButton_OnClick;
	}

	private void RateButton_OnClick()
	{
		ProgressManager.Instance.OpenedProposalType = (int)ProposalPopupType.Rate;
		this.Hide();
		Application.OpenURL(STORE_URL);
	}
}
