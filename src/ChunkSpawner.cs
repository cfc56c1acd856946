using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the level in chunks of fixed height above the weapon from random chunk prefabs, whose
/// ChunkPrefabLinks take pooled components; chunks left far below the weapon are removed.
/// </summary>
public class ChunkSpawner : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> chunkPrefabs = new List<GameObject>();

	[SerializeField]
	private float chunkHeight = 2000;

	[SerializeField]
	private float firstChunkY = 1000;

	/// <summary>
	/// How many chunk heights above the weapon are kept built.
	/// </summary>
	[SerializeField]
	private int chunksAhead = 2;

	private readonly List<Transform> chunks = new List<Transform>();
	private float nextChunkY;
	private Level level;

	private Level CurrentLevel
	{
		get { return level == null ? level = GetComponent<Level>() : level; }
	}

	private float WeaponY
	{
		get { return CurrentLevel.CurrentWeapon.CachedTransform.localPosition.y; }
	}

	private void Awake()
	{
		nextChunkY = firstChunkY;
	}

	private void Update()
	{
		BuildAhead(WeaponY);

		// Chunks more than one chunk height below the weapon can't be reached again.
		while (chunks.Count > 0 && chunks[0].localPosition.y + chunkHeight < WeaponY - chunkHeight)
		{
			DestroyChunk(chunks[0]);
		}
	}

	#region Public
	/// <summary>
	/// Removes every chunk and starts again from the first chunk height; with isBuildNow the new
	/// chunks are built at once instead of on the next frame.
	/// </summary>
	public void ResetGeneration(bool isBuildNow)
	{
		while (chunks.Count > 0)
		{
			DestroyChunk(chunks[0]);
		}
		nextChunkY = firstChunkY;

		// A new round starts at the level's origin, wherever the weapon is at this moment.
		if (isBuildNow)
		{
			BuildAhead(0);
		}
	}

	/// <summary>
	/// Removes the components of one type from the chunk the weapon is in.
	/// </summary>
	public void DestroyCurrentChunkComponents(LevelComponentType componentType)
	{
		Transform chunk = chunks.Find(item => item.localPosition.y <= WeaponY && WeaponY < item.localPosition.y + chunkHeight);
		if (chunk == null)
		{
			return;
		}

		foreach (ChunkPrefabLink link in chunk.GetComponentsInChildren<ChunkPrefabLink>())
		{
			if (link.ComponentType == componentType)
			{
				link.Clear();
				Destroy(link.gameObject);
			}
		}
	}
	#endregion

	#region Private
	private void BuildAhead(float weaponY)
	{
		while (nextChunkY < weaponY + chunkHeight * chunksAhead)
		{
			GameObject prefab = chunkPrefabs[Random.Range(0, chunkPrefabs.Count)];
			Transform chunk = Instantiate(prefab, transform).transform;
			chunk.localPosition = Vector3.up * nextChunkY;
			foreach (ChunkPrefabLink link in chunk.GetComponentsInChildren<ChunkPrefabLink>())
			{
				link.Spawn();
			}

			chunks.Add(chunk);
			nextChunkY += chunkHeight;
		}
	}

	private void DestroyChunk(Transform chunk)
	{
		foreach (ChunkPrefabLink link in chunk.GetComponentsInChildren<ChunkPrefabLink>(true))
		{
			link.Clear();
		}
		chunks.Remove(chunk);
		Destroy(chunk.gameObject);
	}
	#endregion
}
