/*
 * Names the supported protocols and defines a protocol contract: a read-only closed flag plus an
 * event-handling call.
 */
namespace BestHTTP
{
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }

    public interface IProtocol
    {
        bool IsClosed
        {
            get;
        }

        void HandleEvents();
    }
}
