using System.Collections.Generic;
using UnityEngine;

public static class CommonExtensions
{
	/// <summary>
	/// The first element, or the default value for an empty list.
	/// </summary>
	public static T FirstObject<T>(this List<T> list)
	{
		return list.Count > 0 ? list[0] : default(T);
	}

	public static Vector3 ToVector3(this Vector2 vector)
	{
		return new Vector3(vector.x, vector.y, 0);
	}

	/// <summary>
	/// Restarts a running effect from its beginning by switching it off and on again; an effect
	/// that is off stays off.
	/// </summary>
	public static void ResetFX(this GameObject effect)
	{
		if (effect.activeSelf)
		{
			effect.SetActive(false);
			effect.SetActive(true);
		}
	}
}
