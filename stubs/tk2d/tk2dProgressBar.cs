// Stand-in for 2D Toolkit: a progress bar that keeps its fill between 0 and 1 and draws nothing.
using UnityEngine;

public class tk2dProgressBar : MonoBehaviour
{
	[SerializeField]
	private float _fillAmount;

	public float fillAmount
	{
		get { return _fillAmount; }
		set { _fillAmount = Mathf.Clamp01(value); }
	}
}
