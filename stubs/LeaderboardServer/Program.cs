// Stand-in for the game's leaderboard and time servers: the command line start (port from args[0], default 8080).
using System;
using System.Threading;

internal static class Program
{
	private static void Main(string[] args)
	{
		using (LeaderboardServer server = new LeaderboardServer(args.Length > 0 ? int.Parse(args[0]) : 8080))
		{
			server.Start();
			Console.WriteLine("listening on " + server.Url);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				stop.Set();
			};
			new Thread(() =>
			{
				Console.In.ReadToEnd();
				stop.Set();
			}) { IsBackground = true }.Start();
			stop.WaitOne();
		}
	}
}
