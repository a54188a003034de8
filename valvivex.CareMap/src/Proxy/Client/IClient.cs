/*
 * Defines a client that posts SOAP requests: one overload takes a body plus headers, the other a
 * complete envelope, and both return a string asynchronously.
 */
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace valvivex.CareMap.Proxy.Client
{
    public interface IClient
    {
        Task<string> PostAsync(string targetUri, string soapAction, string body, NameValueCollection headers);
        Task<string> PostAsync(string targetUri, string soapAction, string soapEnvelope);
    }
}
