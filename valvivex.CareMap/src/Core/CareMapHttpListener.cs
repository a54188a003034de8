using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Processors;
using valvivex.CareMap.Core.Services;
using valvivex.CareMap.Core.Utils;
using valvivex.Logging;
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace valvivex.CareMap.Core
{
    public class CareMapHttpListener
    {
        private CancellationTokenSource tokenSource;

        public Action<Exception> OnError { get; set; }

        public void Start(params string[] prefixes)
        {
            if (!HttpListener.IsSupported)
            {
                throw new Exception("Windows XP SP2 or Server 2003 is required to use the HttpListener class");
            }

            // verifica la presenza del certificato
            Helpers.VerifyAndSetCertificates(prefixes);

            var listener = new HttpListener();
            foreach (string uri in prefixes)
            {
                listener.Prefixes.Add(uri);
            }
            listener.Start();

            tokenSource = new CancellationTokenSource();
            var ct = tokenSource.Token;
            // Stop unblocks the GetContext in progress, so the loop sees the cancellation at once
            ct.Register(listener.Stop);
            Task.Run(async () =>
            {
                ct.ThrowIfCancellationRequested();

                bool moreToDo = true;
                while (moreToDo)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();

                        await ProcessRequest(context);

                    }
                    catch (ThreadAbortException)
                    {

                    }
                    catch (Exception ex) when (!ct.IsCancellationRequested)
                    {
                        Log.Current.Error(ex, ex.Message);
                        OnError?.Invoke(ex);

                    }

                    if (ct.IsCancellationRequested)
                    {
                        ct.ThrowIfCancellationRequested();
                    }
                }
            }, tokenSource.Token).ContinueWith(currentTask =>
            {
                listener.Stop();
            });
        }

        public void Stop()
        {
            tokenSource?.Cancel();
        }

        private async Task ProcessRequest(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;

            string xml = request.QueryString[QueryStringName.XML];
            string requestID = request.QueryString[QueryStringName.REQUEST_ID];
            string isDownload = request.QueryString[QueryStringName.IS_DOWNLOAD];

            ResponseMessage responseMessage;
            try
            {
                if (string.IsNullOrWhiteSpace(xml) && request.HasEntityBody)
                {
                    using (var reader = new StreamReader(request.InputStream))
                    {
                        xml = await reader.ReadToEndAsync();
                    }
                }


                if ((!string.IsNullOrEmpty(isDownload) && isDownload == "1"))
                {
                    RegionCommunicationSoapClient objwcfClient = new RegionCommunicationSoapClient();
                    objwcfClient.InnerChannel.OperationTimeout = new System.TimeSpan(0, 2, 0);
                    long demandID = Convert.ToInt64(requestID);
                    xml = System.Text.Encoding.Unicode.GetString(objwcfClient.GetRegionDemand(demandID));

                }


                RequestMessage requestMessage = new RequestMessage(request.HttpMethod, xml,
                    request.QueryString, request.Headers);

                Log.Current.Debug(xml, requestMessage);

                responseMessage = await MessageProcessor.Current.Process(requestMessage);
            }
            catch (Exception ex)
            {
                Log.Current.Error(ex, ex.Message);
                responseMessage = ResponseMessage.Error(ex.Message, Exceptions.CodeException.UNHANDLED);
            }

            var response = context.Response;
            response.StatusCode = responseMessage.Status == ResponseStatus.ERROR ? 500 : response.StatusCode;
            response.StatusDescription = responseMessage.NumericErrorCode.ToString();
            response.AddHeader("Access-Control-Allow-Origin", "*");
            for (int i = 0; i < responseMessage.Headers?.Count; i++)
            {
                response.AddHeader(responseMessage.Headers.Keys[i], responseMessage.Headers[i]);
            }

            Log.Current.Debug("ProcessRequest", responseMessage);

            WriteResponseBody(response, responseMessage, requestID, isDownload);
            response.Close();

            Thread.Sleep(500);
        }

        private void WriteResponseBody(HttpListenerResponse response, ResponseMessage responseMessage, string requestID, string isDownload)
        {
            if (!string.IsNullOrWhiteSpace(responseMessage.Body))
            {
                Log.Current.Debug("WriteResponseBody", responseMessage);

                // nel corpo del messaggio vengono spediti anche requestId e isDownload
                string res = HttpUtility.JavaScriptStringEncode(responseMessage.Body);
                res = "{ \"xmlData\": \"" + res + "\", \"requestId\": \"" + requestID + "\", \"isDownload\": \"" + isDownload + "\" }";
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(res);
                response.ContentLength64 = buffer.Length;

                using (Stream output = response.OutputStream)
                {
                    output.Write(buffer, 0, buffer.Length);
                    Thread.Sleep(200);
                    output.Flush();
                    output.Close();
                }
            }
        }
    }
}
