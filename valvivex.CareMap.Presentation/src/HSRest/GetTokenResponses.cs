namespace valvivex.CareMap.Presentation.HSRest {
    using System.Net.Http;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GetTokenResponses", Namespace="http://schemas.datacontract.org/2004/07/HealthPlatform.Web.Services.VALVIVEXService.Res" +
        "ponses")]
    public class GetTokenResponses : ResponseBaseRest {
        
        private string Tokenk__BackingFieldField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute(Name="<Token>k__BackingField", IsRequired=true)]
        public string Tokenk__BackingField {
            get {
                return this.Tokenk__BackingFieldField;
            }
            set {
                if ((object.ReferenceEquals(this.Tokenk__BackingFieldField, value) != true)) {
                    this.Tokenk__BackingFieldField = value;
                    this.RaisePropertyChanged("Tokenk__BackingField");
                }
            }
        }
    }
}
