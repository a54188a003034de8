using valvivex.CareMap.Core.Messages;
using valvivex.CareMap.Core.Services;
using valvivex.Core;
using valvivex.Logging;
using System;
using System.Threading;

namespace valvivex.CareMap.Core
{
    public class CareMapWorkerListener
    {
        private Thread wsThread;

        public void Start()
        {
            Configure.This().Logging(q => q.UseSerilog());

            wsThread = new Thread(() =>
            {
                try
                {
                    int nTentativi = 0;
                    QueueElement messageToSend=null;
                    while (true)
                    {
                        try
                        {
                            messageToSend = CareMQ.Current.Dequeue();

                            long requestID = 0;
                            if (messageToSend != null && !string.IsNullOrEmpty(messageToSend.XmlResponse) && !string.IsNullOrEmpty(messageToSend.RequestID) && long.TryParse(messageToSend.RequestID,out requestID))
                            {
                                nTentativi += 1;
                                RegionCommunicationService.Current.FinalizeAnswer(messageToSend.XmlResponse, requestID);
                                nTentativi = 0;
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            break;
                        }
                        catch (Exception ex)
                        {
                            Log.Current.Error(ex, ex.Message);

                            if (nTentativi<=5)
                            {
                                CareMQ.Current.Enqueue(messageToSend);
                            }
                        }
										
                        Thread.Sleep(1000);
                    }
                }
                catch (ThreadAbortException)
                {
                }
            });

            wsThread.Start();
        }

        public void Stop()
        {
            if (wsThread != null)
            {
                try
                {
                    wsThread.Abort();
                }
                catch { }
            }
        }
    }
}
