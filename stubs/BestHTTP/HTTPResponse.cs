// Stand-in for BestHTTP: the answer to a request.
namespace BestHTTP
{
	public sealed class HTTPResponse
	{
		internal HTTPResponse(bool isSuccess, string dataAsText)
		{
			IsSuccess = isSuccess;
			DataAsText = dataAsText;
		}

		/// <summary>
		/// True for a status code from 200 to 299.
		/// </summary>
		public bool IsSuccess { get; private set; }

		public string DataAsText { get; private set; }
	}
}
