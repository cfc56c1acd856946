// Stand-in for the game's leaderboard and time servers: stores and ranks posted scores and tells the time, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class LeaderboardServer : IDisposable
{
	private const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";

	/// <summary>
	/// The field of the posted value that ranks each path.
	/// </summary>
	private static readonly Dictionary<string, string> sortFields = new Dictionary<string, string> { { "score", "Score" }, { "level", "Level" } };

	private readonly HttpListener listener = new HttpListener();

	/// <summary>
	/// Per path, one entry per user ({"userId","nickname","value","date"}) in the order of their first post.
	/// </summary>
	private readonly Dictionary<string, List<JObject>> boards = new Dictionary<string, List<JObject>>();

	public LeaderboardServer(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
	}

	public string Url { get; private set; }

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException || exception is InvalidOperationException)
			{
				return;
			}
			int status;
			string body = "{}";
			try
			{
				status = Answer(context.Request, ref body);
			}
			catch (Exception)
			{
				status = 400;
			}
			byte[] data = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = data.Length;
			context.Response.OutputStream.Write(data, 0, data.Length);
			context.Response.Close();
		}
	}

	private int Answer(HttpListenerRequest request, ref string body)
	{
		string[] parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
		string path = string.Join("/", parts);
		// ParseExact reads the trailing Z as UTC and converts to local time, so UTC is sent.
		if (request.HttpMethod == "GET" && path == "v1/info/time")
		{
			body = JsonConvert.SerializeObject(DateTime.UtcNow.ToString(TIME_FORMAT, CultureInfo.InvariantCulture));
			return 200;
		}
		if (request.HttpMethod == "POST" && path == "api/scores")
		{
			JObject info;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				info = JObject.Parse(reader.ReadToEnd());
			}
			Post(info);
			return 200;
		}
		List<JObject> board;
		if (request.HttpMethod != "GET" || parts.Length < 4 || parts[0] != "api" || parts[1] != "leaderboards" || !sortFields.ContainsKey(parts[2]))
		{
			return 404;
		}
		boards.TryGetValue(parts[2], out board);
		List<JObject> ranked = Rank(parts[2], board ?? new List<JObject>());
		if (parts.Length == 4 && parts[3] == "top")
		{
			int limit;
			if (!int.TryParse(ParseQuery(request.Url.Query, "limit"), out limit))
			{
				limit = ranked.Count;
			}
			body = new JArray(ranked.Take(limit).Select((entry, place) => User(entry, place))).ToString(Formatting.None);
			return 200;
		}
		if (parts.Length == 5 && parts[3] == "users")
		{
			int position = ranked.FindIndex(entry => (string)entry["userId"] == parts[4]);
			if (position < 0)
			{
				return 404;
			}
			JObject answer = new JObject { { "position", position }, { "date", ranked[position]["date"] }, { "user", User(ranked[position], position) } };
			body = answer.ToString(Formatting.None);
			return 200;
		}
		return 404;
	}

	/// <summary>
	/// Stores the entry under each of its paths, replacing the user's earlier one in place.
	/// </summary>
	private void Post(JObject info)
	{
		string userId = (string)info["userId"];
		JObject entry = new JObject { { "userId", userId }, { "nickname", info["nickname"] }, { "value", info["value"] }, { "date", DateTime.UtcNow.ToString(TIME_FORMAT, CultureInfo.InvariantCulture) } };
		foreach (string path in info["paths"].Values<string>())
		{
			List<JObject> board;
			if (!boards.TryGetValue(path, out board))
			{
				board = new List<JObject>();
				boards[path] = board;
			}
			int index = board.FindIndex(old => (string)old["userId"] == userId);
			if (index < 0)
			{
				board.Add(entry);
			}
			else
			{
				board[index] = entry;
			}
		}
	}

	/// <summary>
	/// Highest first; OrderByDescending is stable, so ties keep the earlier entry first.
	/// </summary>
	private static List<JObject> Rank(string path, List<JObject> board)
	{
		string field = sortFields[path];
		return board.OrderByDescending(entry => (int?)entry["value"]?[field] ?? 0).ToList();
	}

	private static JObject User(JObject entry, int place)
	{
		return new JObject { { "userId", entry["userId"] }, { "nickname", entry["nickname"] }, { "value", entry["value"] }, { "playerPlace", place } };
	}

	private static string ParseQuery(string query, string key)
	{
		foreach (string pair in query.TrimStart('?').Split('&'))
		{
			string[] keyValue = pair.Split(new[] { '=' }, 2);
			if (keyValue.Length == 2 && Uri.UnescapeDataString(keyValue[0]) == key)
			{
				return Uri.UnescapeDataString(keyValue[1]);
			}
		}
		return null;
	}
}
