using System;
using UnityEngine;

/// <summary>
/// Raises OnDebugGUI on every GUI pass while the game shows its debug interface, so managers can
/// draw their debug buttons.
/// </summary>
public class CustomGUI : MonoBehaviour
{
	public static event Action OnDebugGUI;

	private void OnGUI()
	{
		if (SingletonMonoBehaviour<GameManager>.Instance.IsVisibleOnGUI && OnDebugGUI != null)
		{
			OnDebugGUI();
		}
	}
}
