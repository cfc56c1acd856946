// Stand-in for BestHTTP: the answer to a request.
using System.Text;

namespace BestHTTP
{
	public sealed class HTTPResponse
	{
		private string dataAsText;

		internal HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
		}

		public int StatusCode { get; private set; }

		public string Message { get; private set; }

		public byte[] Data { get; private set; }

		public bool IsSuccess
		{
			get { return StatusCode >= 200 && StatusCode < 300; }
		}

		public string DataAsText
		{
			get
			{
				if (dataAsText == null)
				{
					dataAsText = Encoding.UTF8.GetString(Data);
				}
				return dataAsText;
			}
		}
	}
}
