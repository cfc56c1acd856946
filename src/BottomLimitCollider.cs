using System;
using UnityEngine;

/// <summary>
/// Trigger along the bottom of the view: the played weapon falling into it ends the flight.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class BottomLimitCollider : MonoBehaviour
{
	public static event Action OnWeaponCollision;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// The wrap-around clone and the menu copies of weapons do not count.
		WeaponBase weapon = collision.GetComponentInParent<WeaponBase>();
		if (weapon != null && !weapon.IsClone && !weapon.IsArsenalWeapon && OnWeaponCollision != null)
		{
			OnWeaponCollision();
		}
	}
}
