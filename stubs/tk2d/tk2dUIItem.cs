// Stand-in for 2D Toolkit: a touchable UI item; the player and tests press it through the Simulate methods.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;

	public event Action OnUp;

	public event Action OnClick;

	private bool IsInputAvailable
	{
		get { return gameObject.activeInHierarchy && enabled && tk2dUIManager.Instance.InputEnabled; }
	}

	#region Public
	public void SimulateDown()
	{
		if (IsInputAvailable && OnDown != null)
		{
			OnDown();
		}
	}

	public void SimulateUp()
	{
		if (IsInputAvailable && OnUp != null)
		{
			OnUp();
		}
	}

	/// <summary>
	/// A full press: down, up, then click, each only while the item still takes input.
	/// </summary>
	public void SimulateClick()
	{
		SimulateDown();
		SimulateUp();
		if (IsInputAvailable && OnClick != null)
		{
			OnClick();
		}
	}
	#endregion
}
