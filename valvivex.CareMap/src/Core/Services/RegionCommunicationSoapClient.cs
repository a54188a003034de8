using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
namespace valvivex.CareMap.Core.Services
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[DebuggerStepThrough]
	public class RegionCommunicationSoapClient : ClientBase<RegionCommunicationSoap>, RegionCommunicationSoap
	{
		public RegionCommunicationSoapClient()
		{
		}

		public RegionCommunicationSoapClient(string endpointConfigurationName)
			: base(endpointConfigurationName)
		{
		}

		public RegionCommunicationSoapClient(string endpointConfigurationName, string remoteAddress)
			: base(endpointConfigurationName, remoteAddress)
		{
		}

		public RegionCommunicationSoapClient(string endpointConfigurationName, EndpointAddress remoteAddress)
			: base(endpointConfigurationName, remoteAddress)
		{
		}

		public RegionCommunicationSoapClient(Binding binding, EndpointAddress remoteAddress)
			: base(binding, remoteAddress)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		GetRegionDemandResponse RegionCommunicationSoap.GetRegionDemand(GetRegionDemandRequest request)
		{
			return base.Channel.GetRegionDemand(request);
		}

		public byte[] GetRegionDemand(long demandId)
		{
			GetRegionDemandRequest request = new GetRegionDemandRequest
			{
				Body = new GetRegionDemandRequestBody
				{
					demandId = demandId
				}
			};
			return ((RegionCommunicationSoap)this).GetRegionDemand(request).Body.GetRegionDemandResult;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		Task<GetRegionDemandResponse> RegionCommunicationSoap.GetRegionDemandAsync(GetRegionDemandRequest request)
		{
			return base.Channel.GetRegionDemandAsync(request);
		}

		public Task<GetRegionDemandResponse> GetRegionDemandAsync(long demandId)
		{
			GetRegionDemandRequest request = new GetRegionDemandRequest
			{
				Body = new GetRegionDemandRequestBody
				{
					demandId = demandId
				}
			};
			return ((RegionCommunicationSoap)this).GetRegionDemandAsync(request);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		FinalizeAnswerResponse RegionCommunicationSoap.FinalizeAnswer(FinalizeAnswerRequest request)
		{
			return base.Channel.FinalizeAnswer(request);
		}

		public void FinalizeAnswer(string xmlResponse, long demandId)
		{
			FinalizeAnswerRequest request = new FinalizeAnswerRequest
			{
				Body = new FinalizeAnswerRequestBody
				{
					xmlResponse = xmlResponse,
					demandId = demandId
				}
			};
			((RegionCommunicationSoap)this).FinalizeAnswer(request);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		Task<FinalizeAnswerResponse> RegionCommunicationSoap.FinalizeAnswerAsync(FinalizeAnswerRequest request)
		{
			return base.Channel.FinalizeAnswerAsync(request);
		}

		public Task<FinalizeAnswerResponse> FinalizeAnswerAsync(string xmlResponse, long demandId)
		{
			FinalizeAnswerRequest request = new FinalizeAnswerRequest
			{
				Body = new FinalizeAnswerRequestBody
				{
					xmlResponse = xmlResponse,
					demandId = demandId
				}
			};
			return ((RegionCommunicationSoap)this).FinalizeAnswerAsync(request);
		}
	}
}
