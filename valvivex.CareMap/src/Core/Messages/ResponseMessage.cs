/*
 * Response built only through three factory methods, each pairing a ResponseStatus with a body and
 * a CodeException. Only Empty can carry headers.
 */
using System.Collections.Specialized;
using valvivex.CareMap.Core.Exceptions;
namespace valvivex.CareMap.Core.Messages
{
	public class ResponseMessage
	{
		public ResponseStatus Status { get; }

		public string Body { get; }

		public CodeException ErrorCode { get; }

		public NameValueCollection Headers { get; }

		/// <summary>
		/// Exposes the integer value behind the ErrorCode enum.
		/// </summary>
		public int NumericErrorCode => (int)ErrorCode;

		private ResponseMessage(ResponseStatus status, string body, CodeException errorCode, NameValueCollection headers)
		{
			Status = status;
			Body = body;
			ErrorCode = errorCode;
			Headers = headers;
		}

		public static ResponseMessage Error(string message, CodeException errorCode)
		{
			// Puts the message and the code inside a faultResponse XML fragment. The code appears
			// by its enum name, because interpolation calls ToString.
			return new ResponseMessage(ResponseStatus.ERROR, $"<faultResponse><description>{message}</description><code>{errorCode}</code></faultResponse>", errorCode, null);
		}

		public static ResponseMessage OK(string message)
		{
			return new ResponseMessage(ResponseStatus.SUCCESS, message, CodeException.NO_ERROR, null);
		}

		public static ResponseMessage Empty(NameValueCollection headers = null)
		{
			// Body is the empty string, not null, and the code is NO_ERROR.
			return new ResponseMessage(ResponseStatus.NO_RESPONSE, "", CodeException.NO_ERROR, headers);
		}
	}
}
