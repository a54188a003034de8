/*
 * Unchanging holder for one incoming request: HTTP method, raw body, query-string arguments and
 * headers.
 */
using System.Collections.Specialized;
namespace valvivex.CareMap.Core.Messages
{
	public class RequestMessage
	{
		public string HttpMethod { get; }

		public string Body { get; }

		public NameValueCollection QuerystringArgs { get; }

		public NameValueCollection Headers { get; }

		/// <summary>
		/// Nothing is checked here, so processors test for null values themselves.
		/// </summary>
		public RequestMessage(string httpMethod, string body, NameValueCollection queryStringArgs, NameValueCollection headers)
		{
			HttpMethod = httpMethod;
			Body = body;
			QuerystringArgs = queryStringArgs;
			Headers = headers;
		}
	}
}
