/// <summary>
/// Texture loading states, and data sources numbered from 1, so the default 0 names no source.
/// </summary>
public enum TextureState
{
	NotLoaded,
	Loading,
	Loaded
}

public enum TextureDataSource
{
	WWW = 1,
	Resources = 2,
	StreamingAssets = 3
}
