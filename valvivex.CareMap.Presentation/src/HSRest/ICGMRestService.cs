namespace valvivex.CareMap.Presentation.HSRest {
    using System;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.Threading.Tasks;
    using System.Web;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HSRest.ICGMRestService")]
    public interface ICGMRestService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetToken", ReplyAction="http://tempuri.org/ICGMRestService/GetTokenResponse")]
        GetTokenResponses GetToken(GetTokenParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetToken", ReplyAction="http://tempuri.org/ICGMRestService/GetTokenResponse")]
        System.Threading.Tasks.Task<GetTokenResponses> GetTokenAsync(GetTokenParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/ChangePWD", ReplyAction="http://tempuri.org/ICGMRestService/ChangePWDResponse")]
        ResponseBaseRest ChangePWD(ChangePWDParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/ChangePWD", ReplyAction="http://tempuri.org/ICGMRestService/ChangePWDResponse")]
        System.Threading.Tasks.Task<ResponseBaseRest> ChangePWDAsync(ChangePWDParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/ImportPatient", ReplyAction="http://tempuri.org/ICGMRestService/ImportPatientResponse")]
        ResponseBaseRest ImportPatient(ImportPatientParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/ImportPatient", ReplyAction="http://tempuri.org/ICGMRestService/ImportPatientResponse")]
        System.Threading.Tasks.Task<ResponseBaseRest> ImportPatientAsync(ImportPatientParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetImportPatientsStatus", ReplyAction="http://tempuri.org/ICGMRestService/GetImportPatientsStatusResponse")]
        GetImportPatientsStatusResponses GetImportPatientsStatus(GetImportPatientsStatusParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetImportPatientsStatus", ReplyAction="http://tempuri.org/ICGMRestService/GetImportPatientsStatusResponse")]
        System.Threading.Tasks.Task<GetImportPatientsStatusResponses> GetImportPatientsStatusAsync(GetImportPatientsStatusParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/NotificationsToSend", ReplyAction="http://tempuri.org/ICGMRestService/NotificationsToSendResponse")]
        ResponseBaseRest NotificationsToSend(NotificationsToSendParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/NotificationsToSend", ReplyAction="http://tempuri.org/ICGMRestService/NotificationsToSendResponse")]
        System.Threading.Tasks.Task<ResponseBaseRest> NotificationsToSendAsync(NotificationsToSendParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetNotificationCampaigns", ReplyAction="http://tempuri.org/ICGMRestService/GetNotificationCampaignsResponse")]
        GetNotificationCampaignsResponses GetNotificationCampaigns(BaseJwtParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetNotificationCampaigns", ReplyAction="http://tempuri.org/ICGMRestService/GetNotificationCampaignsResponse")]
        System.Threading.Tasks.Task<GetNotificationCampaignsResponses> GetNotificationCampaignsAsync(BaseJwtParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetNotificationCampaignStatus", ReplyAction="http://tempuri.org/ICGMRestService/GetNotificationCampaignStatusResponse")]
        GetNotificationCampaignStatusResponses GetNotificationCampaignStatus(GetNotificationCampaignStatusParameter data, string signature);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICGMRestService/GetNotificationCampaignStatus", ReplyAction="http://tempuri.org/ICGMRestService/GetNotificationCampaignStatusResponse")]
        System.Threading.Tasks.Task<GetNotificationCampaignStatusResponses> GetNotificationCampaignStatusAsync(GetNotificationCampaignStatusParameter data, string signature);
    }
}
