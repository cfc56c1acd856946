using UnityEngine;

/// <summary>
/// A place in a chunk prefab that holds a pooled level component of the given type.
/// </summary>
public class ChunkPrefabLink : MonoBehaviour
{
	[SerializeField]
	private LevelComponentType componentType;

	private LevelComponent component;

	public LevelComponentType ComponentType
	{
		get { return componentType; }
	}

	/// <summary>
	/// Takes a copy of the component prefab for the type from the pool and places it here.
	/// </summary>
	public void Spawn()
	{
		LevelComponent prefab = SingletonMonoBehaviour<LevelComponentsDataManager>.Instance.GetLevelComponentByType(componentType);
		if (prefab == null)
		{
			return;
		}

		component = ObjectPoolHelper.Clone(prefab.gameObject, false).GetComponent<LevelComponent>();
		component.CachedTransform.SetParent(transform, false);
		component.CachedTransform.localPosition = Vector3.zero;
		component.gameObject.SetActive(true);
		component.UpdateView();
	}

	/// <summary>
	/// Sends the component back to the pool and moves it out from under this link, so destroying
	/// the link does not destroy it. A component already taken again by another link is left alone.
	/// </summary>
	public void Clear()
	{
		if (component != null && component.CachedTransform.parent == transform)
		{
			ObjectPoolHelper.ReturnToPool(component.gameObject);
			component.CachedTransform.SetParent(ObjectPoolHelper.Root, false);
		}
		component = null;
	}
}
