/* Infrastructure for Deflate algorithm
*/

namespace BestHTTP.Decompression.Zlib
{
    internal enum DeflateFlavor
    {
        /// <summary>
        /// Store is 0, Fast is 1 and Slow is 2. The default is Store.
        /// </summary>
        Store, Fast, Slow
    }
}
