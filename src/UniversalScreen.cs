using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen that stays over all others, such as the coins bar; it lists the popups during which
/// coin gains are shown on it.
/// </summary>
public class UniversalScreen : GUIScreen
{
	[SerializeField]
	private List<PopupType> popupsWithCoins = new List<PopupType>();

	public List<PopupType> PopupsWithCoins
	{
		get
		{
			return popupsWithCoins;
		}
	}
}
