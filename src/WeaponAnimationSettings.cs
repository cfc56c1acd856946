/*
 * Holds one Spine animation name, chosen in the inspector against the animationDataAsset field.
 */
using System;
using Spine.Unity;

[Serializable]
public struct WeaponAnimationSettings
{
	[SpineAnimation("", "animationDataAsset")]
	public string animationName;
}
