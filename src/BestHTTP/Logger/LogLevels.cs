/*
 * Log severity levels stored as bytes, ordered from All through Information, Warning, Error and
 * Exception to None.
 */
namespace BestHTTP.Logger
{
    public enum Loglevels : byte
    {
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
