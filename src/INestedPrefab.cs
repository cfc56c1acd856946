/*
 * Single-method contract that receives an old prefab GameObject to override.
 */
using UnityEngine;

public interface INestedPrefab
{
    void OverridePrefab(GameObject oldPrefab);
}
