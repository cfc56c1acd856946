/*
 * Inspector data naming a splash image with its integer width and height.
 */
using System;
using UnityEngine;

[Serializable]
public struct SplashInfo
{
	public string splashName;
	public int width;
	public int height;
}
