// Stand-in for BestHTTP: a request sent through HttpClient; its callback runs on the main thread.
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	public sealed class HTTPRequest
	{
		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		#region Properties
		public Uri Uri { get; private set; }

		public HTTPMethods MethodType { get; private set; }

		public OnRequestFinishedDelegate Callback { get; private set; }

		public byte[] RawData { get; set; }

		/// <summary>
		/// Null when the request failed before an answer came.
		/// </summary>
		public HTTPResponse Response { get; internal set; }

		internal List<KeyValuePair<string, string>> Headers { get; } = new List<KeyValuePair<string, string>>();
		#endregion

		#region Public
		public void AddHeader(string name, string value)
		{
			Headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void Send()
		{
			HTTPManager.SendRequest(this);
		}
		#endregion
	}
}
