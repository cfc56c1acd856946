/*
 * Kinds of SignalR server messages: keep-alive, data, multiple, result, failure, method call and
 * progress.
 */
using System;

using BestHTTP.Extensions;
using BestHTTP.Logger;

namespace BestHTTP.SignalR
{
    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,
        Result,
        Failure,
        MethodCall,
        Progress
    }
}
