namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The flush to use when calling deflate.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// None is 0, and values ascend up to Finish at 4.
        /// </summary>
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
