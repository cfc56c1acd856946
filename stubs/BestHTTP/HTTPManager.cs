// Stand-in for BestHTTP: sends the requests in the background and hands the finished ones back on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public static class HTTPManager
	{
		/// <summary>
		/// Scheme, host and port of the server that takes every request; without it requests fail
		/// at once.
		/// </summary>
		private const string SERVER_URL_VARIABLE = "GAME_SERVER_URL";

		private static readonly HttpClient client = new HttpClient();

		private static readonly ConcurrentQueue<HTTPRequest> finishedRequests = new ConcurrentQueue<HTTPRequest>();

		private static HTTPUpdateDelegator updateDelegator;

		#region Public
		/// <summary>
		/// Runs the callbacks of the finished requests; called once a frame by the update delegator.
		/// </summary>
		public static void OnUpdate()
		{
			HTTPRequest request;
			while (finishedRequests.TryDequeue(out request))
			{
				request.Callback(request, request.Response);
			}
		}
		#endregion

		#region Internal
		internal static void SendRequest(HTTPRequest request)
		{
			if (updateDelegator == null)
			{
				updateDelegator = new GameObject("HTTP Update Delegator").AddComponent<HTTPUpdateDelegator>();
			}
			string serverUrl = Environment.GetEnvironmentVariable(SERVER_URL_VARIABLE);
			if (string.IsNullOrEmpty(serverUrl))
			{
				finishedRequests.Enqueue(request);
				return;
			}
			Task.Run(() => Process(request, new Uri(serverUrl)));
		}
		#endregion

		#region Private
		private static async Task Process(HTTPRequest request, Uri server)
		{
			try
			{
				UriBuilder target = new UriBuilder(request.Uri) { Scheme = server.Scheme, Host = server.Host, Port = server.Port };
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(request.MethodType.ToString().ToUpperInvariant()), target.Uri);
				if (request.RawData != null)
				{
					message.Content = new ByteArrayContent(request.RawData);
				}
				foreach (KeyValuePair<string, string> header in request.Headers)
				{
					if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
					{
						message.Content.Headers.Remove(header.Key);
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				using (HttpResponseMessage answer = await client.SendAsync(message))
				{
					request.Response = new HTTPResponse(answer.IsSuccessStatusCode, await answer.Content.ReadAsStringAsync());
				}
			}
			catch (Exception)
			{
				// The callback gets the failed request without a response.
			}
			finishedRequests.Enqueue(request);
		}
		#endregion
	}

	/// <summary>
	/// Created on the first request; lets the frame loop deliver the finished requests.
	/// </summary>
	public class HTTPUpdateDelegator : MonoBehaviour
	{
		private void Update()
		{
			HTTPManager.OnUpdate();
		}
	}
}
