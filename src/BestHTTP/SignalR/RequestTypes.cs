/*
 * Kinds of HTTP request a SignalR connection makes, from Negotiate and Connect through Poll and
 * Send to Abort and Ping.
 */
using BestHTTP.SignalR.Hubs;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR
{
    public enum RequestTypes 
    { 
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }
}
