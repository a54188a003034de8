using valvivex.CareMap.Core.Exceptions;
using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Utils;
using valvivex.CareMap.Proxy.Client;
using valvivex.Logging;
using valvivex.SignatureUtilities.CAdES;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace valvivex.CareMap.Core.Processors
{
  public class SignClientMessageProcessor: IMessageProcessor
  {
    public async Task<bool> CanProcess(RequestMessage requestMessage)
    {
      try
      {
        if(requestMessage.Body == null)
          return false;

        return await Task.Run(() => (requestMessage.Body.Contains("signDocument")));
      }
      catch (Exception ex)
      {
        Log.Current.Error(ex, ex.Message);
        throw;
      }
    }

    public async Task<ResponseMessage> Process(RequestMessage requestMessage)
    {
      try
      {
        return await Task.Run(() =>
        {
          var querystringArgs = requestMessage.QuerystringArgs;

          var xml = XElement.Parse(requestMessage.Body);
          var operatorId = querystringArgs[QueryStringName.OPERATOR_ID];
          var docToSign = xml.Element("document")?.Value;
          var signType = xml.Element("signType")?.Value;

          var cert = CertificateSelector<ISignCertificateStorage>.FindCertificate(operatorId);
          var subject = cert.Subject;

			 var resultSigned=FirmaDocumento( docToSign,  signType,  subject);

			 return ResponseMessage.OK("<signDocumentResponse><document>"+ resultSigned + "</document></signDocumentResponse>");
		  });
      }
      catch (CareMapException ex)
      {
        Log.Current.Error(ex, ex.Message);
        return ResponseMessage.Error(ex.Message, ex.Code);
      }
      catch (HttpResponseException ex)
      {
        Log.Current.Error(ex, ex.Message);
        return ResponseMessage.OK(ex.ResponseMessage);
      }
      catch (Exception ex)
      {
        Log.Current.Error(ex, ex.Message);
        return ResponseMessage.Error(ex.Message, CodeException.SERVICE_CALL_EXCEPTION);
      }
    }

    private string FirmaDocumento(string docToSign, string signType, string certSubject)
    {
      string resultSigned = "";

      if (signType == "cades")
      {
        resultSigned = FirmaCDAConCAdES(docToSign, certSubject);
      }

      return resultSigned;
    }


    private string FirmaCDAConCAdES(string docToSignBase64, string certSubject)
    {
      byte[] docToSign = System.Convert.FromBase64String(docToSignBase64);

      var signer = Cades.Sign()
              .Document(docToSign)
              .WithCertificate(certSubject)
              .WithAttributes();

      return Convert.ToBase64String(signer.Compute());
    }

    private string GetNodeInnerText(XmlDocument xml, string xpath)
    {
      try
      {
        XmlNode node = xml.SelectSingleNode(xpath);
        Console.WriteLine("nodo: {0}", node.InnerText);

        return node.InnerText;
      }
      catch
      {
        return "";
      }
    }
  }
}
