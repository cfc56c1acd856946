/*
 * Transports a SignalR connection can use: WebSocket, server-sent events or long polling.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR
{
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
