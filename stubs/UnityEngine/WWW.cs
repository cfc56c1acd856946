// Stand-in for the Unity engine: WWW, a real HTTP GET sent to the server named by GAME_SERVER_URL.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		private readonly Task request;

		public WWW(string url)
		{
			request = Fetch(url);
		}

		public string text { get; private set; } = string.Empty;

		public string error { get; private set; }

		private async Task Fetch(string address)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server))
			{
				error = "Cannot resolve destination host";
				return;
			}
			try
			{
				Uri serverUri = new Uri(server);
				// Keeps the URL's path and query but swaps in the scheme, host and port of
				// GAME_SERVER_URL, while Unity's WWW requests the URL as given.
				UriBuilder target = new UriBuilder(new Uri(address)) { Scheme = serverUri.Scheme, Host = serverUri.Host, Port = serverUri.Port };
				using (HttpResponseMessage response = await client.GetAsync(target.Uri).ConfigureAwait(false))
				{
					text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception exception)
			{
				error = exception.Message;
			}
		}

		internal void WaitUntilDone()
		{
			request.Wait();
		}
	}
}
