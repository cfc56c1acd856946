/*
 * Delegate signatures for hub callbacks: a server method call, and a result, failure or progress
 * message each paired with the original ClientMessage; OnMethodCallDelegate takes a method name
 * and params arguments.
 */
using BestHTTP.Logger;
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
    public delegate void OnMethodResultDelegate(Hub hub, ClientMessage originalMessage, ResultMessage result);
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);
    public delegate void OnMethodProgressDelegate(Hub hub, ClientMessage originialMessage, ProgressMessage progress);

    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
}
