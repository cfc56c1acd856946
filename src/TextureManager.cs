/// <summary>
/// Holds what a texture loader reports about an image.
/// </summary>
public class TextureManager
{
	public class TextureInfo
	{
		public string path;
		public int width;
		public int height;
		public TextureState state;
		public TextureDataSource source;
	}
}
