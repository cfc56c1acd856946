namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The compression strategy to use.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        /// Values are explicit 0 to 2, so they stay fixed if entries are reordered.
        /// </summary>
        Default = 0,
        Filtered = 1,
        HuffmanOnly = 2,
    }
}
