/*
 * Enumerates the authentication schemes a request can be tagged with: Unknown, Basic or Digest.
 */
namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        Unknown,
        Basic,
        Digest
    }
}
