using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs. Clone takes a returned instance of the prefab or makes a new one;
/// ReturnToPool deactivates an instance, which stays where it is until the next Clone takes it.
/// </summary>
public static class ObjectPoolHelper
{
	private static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
	private static readonly Dictionary<GameObject, GameObject> prefabByInstance = new Dictionary<GameObject, GameObject>();
	private static readonly HashSet<GameObject> pooledInstances = new HashSet<GameObject>();
	private static Transform root;

	/// <summary>
	/// Parent of new instances, and a place to park returned ones whose parent is going away.
	/// </summary>
	public static Transform Root
	{
		get
		{
			if (root == null)
			{
				root = new GameObject("ObjectPool").transform;
			}
			return root;
		}
	}

	public static GameObject Clone(GameObject prefab, bool isActive = true)
	{
		Stack<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new Stack<GameObject>();
			pools.Add(prefab, pool);
		}

		GameObject instance = null;
		// Returned instances destroyed together with their parent are skipped.
		while (instance == null && pool.Count > 0)
		{
			instance = pool.Pop();
			pooledInstances.Remove(instance);
		}

		if (instance == null)
		{
			instance = Object.Instantiate(prefab, Root);
			prefabByInstance[instance] = prefab;
		}

		instance.SetActive(isActive);
		return instance;
	}

	/// <summary>
	/// An object that did not come from Clone is destroyed; one already parked stays as it is.
	/// </summary>
	public static void ReturnToPool(GameObject instance)
	{
		GameObject prefab;
		if (!prefabByInstance.TryGetValue(instance, out prefab))
		{
			Object.Destroy(instance);
			return;
		}

		if (pooledInstances.Contains(instance))
		{
			return;
		}

		instance.SetActive(false);
		pools[prefab].Push(instance);
		pooledInstances.Add(instance);
	}
}
