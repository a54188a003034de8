namespace valvivex.CareMap.Core.Services
{
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.Threading.Tasks;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "Services.RegionCommunicationSoap")]
    public interface RegionCommunicationSoap
    {
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/GetRegionDemand", ReplyAction = "*")]
        GetRegionDemandResponse GetRegionDemand(GetRegionDemandRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/GetRegionDemand", ReplyAction = "*")]
        System.Threading.Tasks.Task<GetRegionDemandResponse> GetRegionDemandAsync(GetRegionDemandRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/FinalizeAnswer", ReplyAction = "*")]
        FinalizeAnswerResponse FinalizeAnswer(FinalizeAnswerRequest request);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/FinalizeAnswer", ReplyAction = "*")]
        System.Threading.Tasks.Task<FinalizeAnswerResponse> FinalizeAnswerAsync(FinalizeAnswerRequest request);
    }
}
