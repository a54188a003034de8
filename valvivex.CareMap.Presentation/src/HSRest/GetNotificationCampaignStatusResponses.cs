namespace valvivex.CareMap.Presentation.HSRest {
    using System.Net.Http;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetNotificationCampaignStatusResponses", Namespace="http://schemas.datacontract.org/2004/07/HealthPlatform.Web.Services.VALVIVEXService.Res" +
        "ponses")]
    public class GetNotificationCampaignStatusResponses : ResponseBaseRest {
        
        private PatientsCampaignStatus[] patiensk__BackingFieldField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Name="<patiens>k__BackingField", IsRequired=true)]
        public PatientsCampaignStatus[] patiensk__BackingField {
            get {
                return this.patiensk__BackingFieldField;
            }
            set {
                if ((this.patiensk__BackingFieldField != value)) {
                    this.patiensk__BackingFieldField = value;
                    this.RaisePropertyChanged("patiensk__BackingField");
                }
            }
        }
    }
}
