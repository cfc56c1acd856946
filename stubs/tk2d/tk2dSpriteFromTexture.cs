// Stand-in for 2D Toolkit: a sprite built at run time from one texture, and the size settings it is built with.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteCollectionSize
{
	public enum Type
	{
		PixelsPerMeter
	}

	public Type type;

	public float pixelsPerMeter;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture2D texture;

	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

	public tk2dBaseSprite.Anchor anchor;

	private tk2dBaseSprite sprite;

	public tk2dBaseSprite Sprite
	{
		get
		{
			if (sprite == null)
			{
				sprite = GetComponent<tk2dBaseSprite>();
				if (sprite == null)
				{
					sprite = gameObject.AddComponent<tk2dSprite>();
				}
			}
			return sprite;
		}
	}

	#region Public
	public void ForceBuild()
	{
		Sprite.SetSprite(texture.name);
	}

	public void Clear()
	{
		Sprite.SetSprite(null);
	}
	#endregion
}
