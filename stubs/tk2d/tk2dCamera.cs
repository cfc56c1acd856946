// Stand-in for 2D Toolkit: the pixel-perfect camera; one world unit is one screen pixel, centred on the camera.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public Rect ScreenExtents
	{
		get { return new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height); }
	}
}
