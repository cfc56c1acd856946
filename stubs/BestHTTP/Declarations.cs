// Stand-in for BestHTTP: the connection, server-sent-event and SignalR types that its delegates and interfaces name; the game runs none of them.
namespace BestHTTP
{
	public abstract class ConnectionBase
	{
	}
}

namespace BestHTTP.ServerSentEvents
{
	public class EventSource
	{
	}

	public sealed class Message
	{
	}
}

namespace BestHTTP.SignalR
{
	public sealed class Connection
	{
	}
}

namespace BestHTTP.SignalR.Authentication
{
	public interface IAuthenticationProvider
	{
	}
}

namespace BestHTTP.SignalR.Hubs
{
	public class Hub
	{
	}
}

namespace BestHTTP.SignalR.Messages
{
	public struct ClientMessage
	{
	}

	public sealed class MethodCallMessage
	{
	}

	public sealed class ResultMessage
	{
	}

	public sealed class FailureMessage
	{
	}

	public sealed class ProgressMessage
	{
	}
}

namespace BestHTTP.SignalR.Transports
{
	public enum TransportStates
	{
	}

	public abstract class TransportBase
	{
	}
}
