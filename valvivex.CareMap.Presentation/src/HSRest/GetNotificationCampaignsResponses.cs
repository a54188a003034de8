namespace valvivex.CareMap.Presentation.HSRest {
    using System.Net.Http;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetNotificationCampaignsResponses", Namespace="http://schemas.datacontract.org/2004/07/HealthPlatform.Web.Services.VALVIVEXService.Res" +
        "ponses")]
    public class GetNotificationCampaignsResponses : ResponseBaseRest {
        
        private Campaigns[] campaignsk__BackingFieldField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Name="<campaigns>k__BackingField", IsRequired=true)]
        public Campaigns[] campaignsk__BackingField {
            get {
                return this.campaignsk__BackingFieldField;
            }
            set {
                if ((this.campaignsk__BackingFieldField != value)) {
                    this.campaignsk__BackingFieldField = value;
                    this.RaisePropertyChanged("campaignsk__BackingField");
                }
            }
        }
    }
}
