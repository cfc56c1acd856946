/// <summary>
/// Holds what a texture loader reports about an image.
/// </summary>
public class TextureManager
{
	public class TextureInfo
	{
	}
}
