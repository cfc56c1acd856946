using UnityEngine;

/// <summary>
/// Keeps room for the ad banner at the bottom of a screen: its cell takes the banner height while
/// a banner shows and nothing otherwise.
/// </summary>
public class GUIBannerControl : MonoBehaviour
{
	[SerializeField]
	private GUILayoutCell bannerCell;

	[SerializeField]
	private GUILayouter layouter;

	/// <summary>
	/// Height of a phone banner in points.
	/// </summary>
	[SerializeField]
	private float bannerHeight = 50f;

	public void ForceResize()
	{
		bannerCell.SizeValue = SingletonMonoBehaviour<AdvertisingManager>.Instance.IsBannerShowing ? bannerHeight : 0f;
		layouter.UpdateLayout();
	}
}
