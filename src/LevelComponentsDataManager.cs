/*
 * Singleton that serves level component prefabs from a list set in the inspector, either by type
 * through a lazily built dictionary or by name matching.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelComponentsDataManager : SingletonMonoBehaviour<LevelComponentsDataManager>
{
    [SerializeField]
    private List<LevelComponent> defaultLevelComponents;

    private Dictionary<LevelComponentType, LevelComponent> componentsMap;

    public Dictionary<LevelComponentType, LevelComponent> ComponentsMap
    {
        get
        {
            // Built once on first access. The first component listed for a type wins; later
            // duplicates are logged and skipped.
            if (componentsMap == null)
            {
                componentsMap = new Dictionary<LevelComponentType, LevelComponent>();
                foreach (LevelComponent component in defaultLevelComponents)
                {
                    if (componentsMap.ContainsKey(component.ComponentType))
                    {
                        CustomDebug.LogError("duplicate : " + component.gameObject.name + "  :  " + componentsMap[component.ComponentType].gameObject);
                    }
                    else
                    {
                        componentsMap.Add(component.ComponentType, component);
                    }
                }
            }

            return componentsMap;
        }
    }

    public LevelComponent GetLevelComponentByName(string name)
    {
        CustomDebug.LogWarning("Deprecated : GetLevelComponentByName : " + name);

        // Logs a warning on every call. It returns the first listed component whose name appears
        // inside the given string, so "Platform(Clone)" matches "Platform", or null if none does.
        return defaultLevelComponents.Find(f => name.Contains(f.name));
    }

    public LevelComponent GetLevelComponentByType(LevelComponentType componentType)
    {
        LevelComponent component;
        // A missing type is logged and null is returned, so callers must handle null.
        if (!ComponentsMap.TryGetValue(componentType, out component))
        {
            CustomDebug.LogError("missing component : " + componentType);
        }

        return component;
    }
}
