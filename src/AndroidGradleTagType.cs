/// <summary>
/// The gradle block a line is written into.
/// </summary>
public enum AndroidGradleTagType
{
    Dependencies,
    Repositories
}
