/*
 * Marks hub messages that carry a 64-bit invocation id.
 */
using System;

using BestHTTP.Extensions;
using BestHTTP.Logger;

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        UInt64 InvocationId { get; }
    }
}
