/*
 * Socket.IO error categories: unknown transport or sid, bad handshake or request, internal, user
 * and custom.
 */
namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport,
        UnknownSid,
        BadHandshakeMethod,
        BadRequest,
        Internal,
        User,
        Custom
    }
}
