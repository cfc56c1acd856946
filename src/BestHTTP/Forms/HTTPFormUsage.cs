/*
 * Lists how a request's form data can be encoded: chosen automatically, URL-encoded, multipart,
 * raw JSON, or the Unity option.
 */
namespace BestHTTP.Forms
{
    public enum HTTPFormUsage
    {
        Automatic,
        UrlEncoded,
        Multipart,
        RawJSon,
        Unity
    }
}
