/// <summary>
/// The manifest tag an element is written into.
/// </summary>
public enum AndroidManifestParent
{
    Manifest,
    Application
}
