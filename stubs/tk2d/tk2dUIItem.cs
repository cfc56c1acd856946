// Stand-in for 2D Toolkit: a touchable UI item; the player and tests press it through the Simulate methods.
using System;
using System.Linq;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;

	public event Action OnUp;

	public event Action OnClick;

	private bool pressed;

	/// <summary>
	/// A touch reaches the item through its own collider, where it has one, and only where it has
	/// an area and no touch blocker stands in front of it.
	/// </summary>
	private bool IsInputAvailable
	{
		get
		{
			Collider own = GetComponent<Collider>();
			Vector3 scale = transform.lossyScale;
			return gameObject.activeInHierarchy && enabled && tk2dUIManager.Instance.InputEnabled
				&& (own == null || own.enabled) && scale.x != 0 && scale.y != 0 && !IsBehindTouchBlocker();
		}
	}

	/// <summary>
	/// A touch blocker is an enabled collider that is no item's own; it covers everything but what
	/// stands under its parent, and the one turned on last is in front of the others.
	/// </summary>
	private bool IsBehindTouchBlocker()
	{
		Collider[] blockers = FindObjectsOfType<Collider>().Where(c => c.enabled && c.GetComponent<tk2dUIItem>() == null).ToArray();
		int front = blockers.Where(b => IsUnder(b.transform.parent)).Select(b => b.EnabledOrder).DefaultIfEmpty(0).Max();
		return blockers.Any(b => b.EnabledOrder > front);
	}

	private bool IsUnder(Transform ancestor)
	{
		for (Transform current = transform; current != null; current = current.parent)
		{
			if (current == ancestor)
			{
				return true;
			}
		}
		return false;
	}

	#region Public
	public void SimulateDown()
	{
		if (!IsInputAvailable)
		{
			return;
		}
		pressed = true;
		if (OnDown != null)
		{
			OnDown();
		}
	}

	/// <summary>
	/// Lifting the finger always releases the item that its down reached, whatever stands in front of it now.
	/// </summary>
	public void SimulateUp()
	{
		if (pressed && OnUp != null)
		{
			OnUp();
		}
		pressed = false;
	}

	/// <summary>
	/// A full press: down and up, then click while the item still takes input.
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
