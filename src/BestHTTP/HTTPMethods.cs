/*
 * Lists the HTTP verbs a request can use, stored as a byte-sized enum.
 */
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get, Head, Post, Put, Delete, Patch, Merge
    }
}
