// Stand-in for BestHTTP: a request sent through HttpClient; its callback runs on the main thread.
using System;
using System.Collections.Generic;

namespace BestHTTP
{
	public enum HTTPRequestStates
	{
		Initial,
		Processing,
		Finished,
		Error
	}

	public sealed class HTTPRequest
	{
		private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		#region Properties
		public Uri Uri { get; private set; }

		public HTTPMethods MethodType { get; private set; }

		public OnRequestFinishedDelegate Callback { get; set; }

		/// <summary>
		/// The body as is; when set, the fields are not sent.
		/// </summary>
		public byte[] RawData { get; set; }

		public HTTPRequestStates State { get; internal set; }

		public HTTPResponse Response { get; internal set; }

		public Exception Exception { get; internal set; }

		internal List<KeyValuePair<string, string>> Headers
		{
			get { return headers; }
		}

		internal List<KeyValuePair<string, string>> Fields
		{
			get { return fields; }
		}
		#endregion

		#region Public
		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>
		/// Adds a form field; the fields go url-encoded in the body.
		/// </summary>
		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public HTTPRequest Send()
		{
			HTTPManager.SendRequest(this);
			return this;
		}
		#endregion
	}
}
