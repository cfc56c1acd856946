/*
 * Every PlayEffectWith overload looks its prefab up by type and funnels into CreateEffect with
 * zero local position or lifeTime where not given. CreateEffect takes an instance from
 * ObjectPoolHelper, places it under the parent, matches it to the prefab, then optionally restarts
 * it and schedules its return through the Scheduler.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays pooled effect prefabs by EffectType under a given parent. A positive lifeTime sends the
/// effect back to the pool after that many seconds; isResetFX restarts a reused instance.
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	[SerializeField]
	private List<EffectTypeInfo> effects = new List<EffectTypeInfo>();

	public GameObject PlayEffectWith(EffectType type, Transform parent)
	{
		return PlayEffectWith(type, parent, Vector3.zero);
	}

	public GameObject PlayEffectWith(EffectType type, Transform parent, Vector3 localPosition)
	{
		return CreateEffect(GetEffectPrefab(type), parent, localPosition, 0, false);
	}

	public GameObject PlayEffectWith(EffectType type, Transform parent, bool isResetFX)
	{
		return CreateEffect(GetEffectPrefab(type), parent, Vector3.zero, 0, isResetFX);
	}

	public GameObject PlayEffectWith(EffectType type, Transform parent, float lifeTime, bool isResetFX = false)
	{
		return CreateEffect(GetEffectPrefab(type), parent, Vector3.zero, lifeTime, isResetFX);
	}

	public GameObject CreateEffect(GameObject prefab, Transform parent, Vector3 localPosition, float lifeTime, bool isResetFX)
	{
		GameObject effect = ObjectPoolHelper.Clone(prefab);
		// Passing false keeps local values instead of world ones, so the localPosition set next is
		// relative to the parent.
		effect.transform.SetParent(parent, false);
		effect.transform.localPosition = localPosition;
		// Rotation and scale are copied from the prefab on every call, so the instance matches it
		// whatever values it had.
		effect.transform.localRotation = prefab.transform.localRotation;
		effect.transform.localScale = prefab.transform.localScale;

		if (isResetFX)
		{
			ResetEffect(effect);
		}

		// With zero or negative lifeTime nothing is scheduled and the caller owns returning the
		// effect to the pool.
		if (lifeTime > 0)
		{
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(effect, () =>
			{
				ObjectPoolHelper.ReturnToPool(effect);
			}, lifeTime);
		}

		return effect;
	}

	public static void ResetEffect(GameObject effect)
	{
		effect.ResetFX();
	}

	private GameObject GetEffectPrefab(EffectType type)
	{
		// When several entries share a type, only the first in the list is used.
		EffectTypeInfo info = effects.Find(item => item.effectType == type);
		// A missing prefab is logged but still returned, so CreateEffect receives null.
		if (info.effectPrefab == null)
		{
			CustomDebug.LogError("missing effect : " + type);
		}
		return info.effectPrefab;
	}
}
