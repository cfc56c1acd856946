/*
 * Shared tween types: a color accessor contract, play styles, easing methods, scroll axes and a
 * callback that receives the tweener.
 */
using UnityEngine;

public interface ITweenColor {
	Color Color { get; set; }
}

public enum Style
{
	Once,
	Loop,
	PingPong

}

public enum Method
{
	Linear,
	EaseIn,
	EaseOut,
	EaseInOut
}

public enum ScrollDirection
{
	Horizontal,
	Vertical,
	ByZ
}

public delegate void TweenCallback(ITweener tw);
