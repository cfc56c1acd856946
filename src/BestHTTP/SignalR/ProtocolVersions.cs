/*
 * SignalR protocol versions 2.0, 2.1 and 2.2, stored as bytes.
 */
using BestHTTP;
using BestHTTP.Logger;

namespace BestHTTP.SignalR
{
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }
}
