/*
 * Lifecycle states of a server-sent event source, from Initial to Closed.
 */
using BestHTTP;
using BestHTTP.Extensions;

namespace BestHTTP.ServerSentEvents
{
    public enum States
    {
        Initial,
        Connecting,
        Open,
        Retrying,
        Closing,
        Closed
    }
}
