using UnityEngine;

/// <summary>
/// Frees textures that the game loaded at run time.
/// </summary>
public class TextureHelper
{
	private static TextureHelper instance;

	public static TextureHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new TextureHelper();
			}
			return instance;
		}
	}

	public void UnloadTexture(Texture2D texture)
	{
		Object.Destroy(texture);
	}
}
