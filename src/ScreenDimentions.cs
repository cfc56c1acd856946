using UnityEngine;

/// <summary>
/// Screen size in the pixel units of the UI camera.
/// </summary>
public static class ScreenDimentions
{
	public static float Width
	{
		get { return Screen.width; }
	}
}
