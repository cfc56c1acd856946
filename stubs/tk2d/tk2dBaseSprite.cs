// Stand-in for 2D Toolkit: the base of every sprite; holds the sprite name, collection and colour and draws nothing.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		MiddleCenter
	}

	[SerializeField]
	private tk2dSpriteCollectionData collection;

	[SerializeField]
	private string spriteName;

	[SerializeField]
	private Color _color = Color.white;

	private Transform cachedTransform;

	private Renderer cachedRenderer;

	#region Properties
	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	public Renderer CachedRenderer
	{
		get
		{
			if (cachedRenderer == null)
			{
				cachedRenderer = GetComponent<Renderer>();
			}
			return cachedRenderer;
		}
	}

	public string CurrentSpriteName
	{
		get { return spriteName; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public int SortingOrder
	{
		get { return CachedRenderer.sortingOrder; }
		set { CachedRenderer.sortingOrder = value; }
	}
	#endregion

	#region Public
	/// <summary>
	/// Stores the name without looking it up in the collection, so an unknown name is kept, while
	/// 2D Toolkit resolves the name to a sprite id.
	/// </summary>
	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
	{
		collection = newCollection;
		spriteName = newSpriteName;
	}
	#endregion
}
