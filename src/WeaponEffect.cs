/*
 * Maps each weapon effect type to a prefab from the inspector array and spawns that prefab through
 * the EffectManager on request. Awake caches the level's effects root and fills the lookup, so
 * PlayEffect only finds prefabs once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponEffect : MonoBehaviour
{
    [SerializeField]
    [Header("Effects")]
    public WeaponEffectInfo[] weaponEffects;

    Transform rootTransform;

    /// <summary>
    /// Keyed by the enum's int value; when the array lists a type twice, only its first entry is
    /// kept.
    /// </summary>
    Dictionary<int, GameObject> weaponEffectsForType = new Dictionary<int, GameObject>();


    void Awake()
    {
        rootTransform = SingletonMonoBehaviour<LevelManager>.Instance.EffectsRoot;

        SetEffects();
    }

    public GameObject PlayEffect(WeaponEffectType weaponEffectType, Vector3 position, Transform parent = null)
    {
        // Callers that pass no parent get the effect under the level's effects root.
        if (parent == null)
        {
            parent = rootTransform;
        }

        if (weaponEffectsForType.ContainsKey((int)weaponEffectType))
        {
            return SingletonMonoBehaviour<EffectManager>.Instance.CreateEffect(weaponEffectsForType[(int)weaponEffectType],
                                                                               parent,
                                                                               position,
                                                                               0,
                                                                               false);
        }

        // Types with no configured prefab spawn nothing, so callers must handle null.
        return null;
    }

    void SetEffects()
    {
        for (int i = 0; i < weaponEffects.Length; i++)
        {
            if (!weaponEffectsForType.ContainsKey((int)weaponEffects[i].weaponEffectType))
            {
                weaponEffectsForType.Add((int)weaponEffects[i].weaponEffectType, weaponEffects[i].effectPrefab);
            }
        }
    }
}
