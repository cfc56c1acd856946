/*
 * Contract for server messages: a MessageTypes kind plus parsing from a raw object.
 */
using System;

using BestHTTP.Extensions;

namespace BestHTTP.SignalR.Messages
{
    public interface IServerMessage
    {
        MessageTypes Type { get ; }

        void Parse(object data);
    }
}
