/*
 * Handles requests for the Puglia region. CanProcess accepts a request only when its region
 * argument matches and the service registry holds the pair of siglaAsl and the service identifier
 * read from the body. Process picks a client certificate by operatorId, resolves the endpoint from
 * the same pair and posts the body with the request headers. It then queues the reply under
 * requestId and saves the certificate's subject name. Failures in Process come back as
 * ResponseMessage values rather than exceptions.
 */
using System;
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading.Tasks;
using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Utils;
using valvivex.CareMap.Proxy.Client;
using valvivex.Logging;
namespace valvivex.CareMap.Core.Processors
{
	public class SISTMessageProcessor : IMessageProcessor
	{
		private readonly IServiceRegistry serviceRegistry;

		public SISTMessageProcessor(IServiceRegistry serviceRegistry)
		{
			this.serviceRegistry = serviceRegistry;
		}

		public async Task<bool> CanProcess(RequestMessage requestMessage)
		{
			try
			{
				// Returns false early, so the registry lookup never reads from a null collection
				// or body.
				if (requestMessage.QuerystringArgs == null || requestMessage.Body == null)
				{
					return false;
				}

				return await Task.Run(
					delegate
					{
						return requestMessage.QuerystringArgs["region"] == CodiciIstatRegioni.PUGLIA && serviceRegistry.Exist(requestMessage.QuerystringArgs["siglaAsl"], MessageUtility.GetServiceIdentifier(requestMessage.Body));
					});
			}
			catch (Exception x)
			{
				Log.Current.Error(x, x.Message);
				throw x;
			}
		}

		public async Task<ResponseMessage> Process(RequestMessage requestMessage)
		{
			try
			{
				NameValueCollection queryStringArgs = requestMessage.QuerystringArgs;
				NameValueCollection headers = requestMessage.Headers;
				string body = requestMessage.Body;
				System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = CertificateSelector<IAuthCertificateStorage>.FindCertificate(queryStringArgs["operatorId"]);
				Log.Current.Debug(body, requestMessage);
				string serviceIdentifier = MessageUtility.GetServiceIdentifier(body);
				// Item1 and Item2 of the resolved endpoint are passed as the first two PostAsync
				// arguments.
				Tuple<string, string> endPoint = serviceRegistry.Resolve(queryStringArgs["siglaAsl"], serviceIdentifier);
				string responseBody = await ClientFactory.Current.CreateClient(certificate).PostAsync(endPoint.Item1, endPoint.Item2, body, headers);
				CareMQ.Current.Enqueue(new QueueElement
				{
					XmlResponse = responseBody,
					RequestID = queryStringArgs["requestId"]
				});
				ResponseMessage result = ResponseMessage.OK(responseBody);
				Log.Current.Debug(responseBody, result);
				// Runs only after the post and the enqueue succeed, so the subject name is saved
				// only for a certificate that was used without error.
				CertificateStorageBase.Create<IAuthCertificateStorage>(queryStringArgs["operatorId"]).SaveSubjectName(certificate);
				return result;
			}
			catch (CareMapException ex)
			{
				Log.Current.Error(ex, ex.Message);
				return ResponseMessage.Error(ex.Message, ex.Code);
			}
			catch (HttpResponseException ex)
			{
				Log.Current.Error(ex, ex.Message);
				// An HTTP error reply is returned with SUCCESS status and the remote response text
				// as its body.
				return ResponseMessage.OK(ex.ResponseMessage);
			}
			catch (Exception ex)
			{
				Log.Current.Error(ex, ex.Message);
				// Any other exception maps to SERVICE_CALL_EXCEPTION, with its own message.
				return ResponseMessage.Error(ex.Message, CodeException.SERVICE_CALL_EXCEPTION);
			}
		}
	}
}
