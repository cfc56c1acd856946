/*
 * Inspector settings for one camera shake kind: curve, amplitude, duration and a vibration type.
 */
using System;
using UnityEngine;

[Serializable]
public struct ShakeCurvesInfo
{
    public CameraShakeType CameraShakeType;
    public AnimationCurve  curve;
    public float amplitude;
    public float duration;
	public VibrationType vibrationType;
}
