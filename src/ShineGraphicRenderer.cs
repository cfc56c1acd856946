/*
 * Shine animation kinds, and settings holding a Spine animation name chosen in the inspector plus
 * a delay.
 */
using UnityEngine;
using Spine.Unity;

public enum ShineAnimationType
{
	None,
	Blinking,
	NotAvaliable
}

[System.Serializable]
public struct ShineAnimationSettings
{
	[SpineAnimation("", "animationDataAsset")]
	public string animationName;
	[SerializeField]
	public float delay;
}
