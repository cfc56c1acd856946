/*
 * Reasons for a retry: None, Reconnect, or authenticating to the server or to a proxy.
 */
namespace BestHTTP
{
    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate
    }
}
