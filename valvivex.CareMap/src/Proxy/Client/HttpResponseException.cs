using System;
using System.Net;

namespace valvivex.CareMap.Proxy.Client
{
    /// <summary>
    /// A remote service answered with a non-success HTTP status; ResponseMessage holds its body.
    /// </summary>
    public class HttpResponseException : Exception
    {
        public HttpResponseException(HttpStatusCode statusCode, string responseMessage)
            : base($"HTTP {(int)statusCode} {statusCode}")
        {
            StatusCode = statusCode;
            ResponseMessage = responseMessage;
        }

        public HttpStatusCode StatusCode { get; }

        public string ResponseMessage { get; }
    }
}
