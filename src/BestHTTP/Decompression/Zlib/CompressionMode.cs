namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The mode to use when using a ZlibStream.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Compress is 0, so default(CompressionMode) is Compress.
        /// </summary>
        Compress,
        Decompress,
    }
}
