using valvivex.CareMap.Core.Services;
using System;
using System.Configuration;
using System.ServiceModel;

namespace valvivex.CareMap.Core
{
    public class RegionCommunicationService
    {
        static ChannelFactory<RegionCommunicationSoap> factory = null;

        static readonly Lazy<RegionCommunicationService> instance =
           new Lazy<RegionCommunicationService>(() => { return new RegionCommunicationService(); });

        private static string CareMapURI => ConfigurationManager.AppSettings["CareMapURI"] ?? ConfigurationManager.AppSettings["CarePugliaURI"];

        private RegionCommunicationService()
        {
            Initialize();
        }

        public static RegionCommunicationService Current
        {
            get
            {
                return instance.Value;
            }
        }

        public void FinalizeAnswer(string xmlResponse, long requestId)
        {
            var request = new FinalizeAnswerRequest() { Body = new FinalizeAnswerRequestBody() { xmlResponse = xmlResponse, demandId = requestId } };

            var channel = factory.CreateChannel();
            try
            {
                channel.FinalizeAnswer(request);
                ((ICommunicationObject)channel).Close();
            }
            catch (Exception)
            {
                ((IClientChannel)channel).Abort();
                Initialize();
                throw;
            }
        }

        private static void Initialize()
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = 2147483647;
            binding.MaxBufferSize = Int32.MaxValue; // 2147483647;
            binding.ReceiveTimeout = new TimeSpan(0, 5, 0);
            binding.Security.Mode = BasicHttpSecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            binding.ReaderQuotas.MaxArrayLength = 2147483646;

            EndpointAddress endpointAddress = new EndpointAddress(new Uri(CareMapURI + "/RegionCommunication/RegionCommunication.asmx"));

            factory = new ChannelFactory<RegionCommunicationSoap>(binding, endpointAddress);

        }
    }
}
