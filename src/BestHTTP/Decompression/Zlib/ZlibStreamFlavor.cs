namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The different flavors of the Zlib header. This CodeC can emit Zlib headers
    /// according to any of these formats.
    /// </summary>
    internal enum ZlibStreamFlavor
    {
        /// <summary>
        /// Values are explicit and consecutive, 1950 to 1952. None is 0, so a default value matches
        /// no flavor.
        /// </summary>
        ZLIB = 1950, DEFLATE = 1951, GZIP = 1952
    }
}
