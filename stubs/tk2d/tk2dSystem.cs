// Stand-in for 2D Toolkit: the system settings; the double-resolution ("retina") assets are chosen by screen width.
using UnityEngine;

public static class tk2dSystem
{
	private const int RETINA_MIN_WIDTH = 640;

	public static bool IsRetina
	{
		get { return Screen.width >= RETINA_MIN_WIDTH; }
	}
}
