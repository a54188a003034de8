using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Utils;
using valvivex.CareMap.Proxy.Client;
using valvivex.Logging;
using System;
using System.Threading.Tasks;

namespace valvivex.CareMap.Core.Processors
{
  public class SISSMessageProcessor: IMessageProcessor
  {
    private readonly IServiceRegistry serviceRegistry;

    public SISSMessageProcessor(IServiceRegistry serviceRegistry)
    {
      this.serviceRegistry = serviceRegistry;
    }

    public async Task<bool> CanProcess(RequestMessage requestMessage)
    {
      if (string.IsNullOrWhiteSpace(requestMessage.Body))
        return false;

      return await Task.Run(() =>
      requestMessage.QuerystringArgs[QueryStringName.REGION] == CodiciIstatRegioni.LOMBARDIA && serviceRegistry.Exist(requestMessage.QuerystringArgs[QueryStringName.SIGLA_ASL], MessageUtility.GetServiceIdentifierFromSoapBody(requestMessage.Body)));
    }

    public async Task<ResponseMessage> Process(RequestMessage requestMessage)
    {
        ResponseMessage responseMessage=null;
      try
      {
        var querystringArgs = requestMessage.QuerystringArgs;
        var soapMessage = requestMessage.Body;

        Log.Current.Debug(soapMessage, requestMessage);

        var serviceIdentifier = MessageUtility.GetServiceIdentifierFromSoapBody(requestMessage.Body);
        var resolveResult = serviceRegistry.Resolve(string.Empty, serviceIdentifier);
        var client = ClientFactory.Current.CreateClient();
        var body = await client.PostAsync(resolveResult.Item1, resolveResult.Item2, soapMessage);

        valvivex.CareMap.Core.CareMQ.Current.Enqueue(new valvivex.CareMap.Core.QueueElement() { XmlResponse = body, RequestID = querystringArgs["requestId"] });
        responseMessage = ResponseMessage.OK(body);

        Log.Current.Debug(body, responseMessage);
      }
      catch (CareMapException ex)
      {
        Log.Current.Error(ex, ex.Message);
        responseMessage = ResponseMessage.Error(ex.Message, ex.Code);
      }
      catch (HttpResponseException ex)
      {
        Log.Current.Error(ex, ex.Message);
        responseMessage = ResponseMessage.OK(ex.ResponseMessage);
      }
      catch (Exception ex)
      {
        Log.Current.Error(ex, ex.Message);
        responseMessage = ResponseMessage.Error(ex.Message, CodeException.SERVICE_CALL_EXCEPTION);
      }
        return responseMessage;
    }
  }
}
