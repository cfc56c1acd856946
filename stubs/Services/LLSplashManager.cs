// Stand-in for the splash plug-in: hands out a blank loader image the size of the screen.
using UnityEngine;

public static class LLSplashManager
{
	public struct SplashData
	{
		public Texture2D texture;
		public bool needRotate;
		public float pixelsPerMeter;
	}

	public static SplashData GetSplashData(bool landscape)
	{
		SplashData data = new SplashData();
		data.texture = new Texture2D(Screen.width, Screen.height);
		data.texture.name = string.Format(GUISplashLoader.formatNameLoader, Screen.width, Screen.height);
		// The image is drawn for the screen as it is, so it turns only when the wanted orientation
		// differs from the screen's.
		data.needRotate = landscape != (Screen.width > Screen.height);
		// One image pixel per screen pixel.
		data.pixelsPerMeter = 1f;
		return data;
	}
}
