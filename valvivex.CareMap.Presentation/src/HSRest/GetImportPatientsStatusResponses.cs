namespace valvivex.CareMap.Presentation.HSRest {
    using System.Net.Http;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetImportPatientsStatusResponses", Namespace="http://schemas.datacontract.org/2004/07/HealthPlatform.Web.Services.VALVIVEXService.Res" +
        "ponses")]
    public class GetImportPatientsStatusResponses : ResponseBaseRest {
        
        private PatientsStatus[] patientsk__BackingFieldField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Name="<patients>k__BackingField", IsRequired=true)]
        public PatientsStatus[] patientsk__BackingField {
            get {
                return this.patientsk__BackingFieldField;
            }
            set {
                if ((this.patientsk__BackingFieldField != value)) {
                    this.patientsk__BackingFieldField = value;
                    this.RaisePropertyChanged("patientsk__BackingField");
                }
            }
        }
    }
}
