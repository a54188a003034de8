namespace valvivex.CareMap.Presentation.HP {
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class VALVIVEXServiceSoapClient : System.ServiceModel.ClientBase<VALVIVEXServiceSoap>, VALVIVEXServiceSoap
    {
        public VALVIVEXServiceSoapClient() {
        }

        public VALVIVEXServiceSoapClient(string endpointConfigurationName) :
                            base(endpointConfigurationName) {
        }

        public VALVIVEXServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                            base(endpointConfigurationName, remoteAddress) {
        }

        public VALVIVEXServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                            base(endpointConfigurationName, remoteAddress) {
        }

        public VALVIVEXServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                            base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetTokenResponse VALVIVEXServiceSoap.GetToken(GetTokenRequest request)
        {
            return base.Channel.GetToken(request);
        }

        public TokenResponse GetToken(string username, string password, string codCartellaClinica, string verCartellaClinica)
        {
            GetTokenRequest inValue = new GetTokenRequest();
            inValue.Body = new GetTokenRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codCartellaClinica = codCartellaClinica;
            inValue.Body.verCartellaClinica = verCartellaClinica;
            GetTokenResponse retVal = ((VALVIVEXServiceSoap)(this)).GetToken(inValue);
            return retVal.Body.GetTokenResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetTokenResponse> VALVIVEXServiceSoap.GetTokenAsync(GetTokenRequest request)
        {
            return base.Channel.GetTokenAsync(request);
        }

        public System.Threading.Tasks.Task<GetTokenResponse> GetTokenAsync(string username, string password, string codCartellaClinica, string verCartellaClinica)
        {
            GetTokenRequest inValue = new GetTokenRequest();
            inValue.Body = new GetTokenRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codCartellaClinica = codCartellaClinica;
            inValue.Body.verCartellaClinica = verCartellaClinica;
            return ((VALVIVEXServiceSoap)(this)).GetTokenAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfoPazienteResponse VALVIVEXServiceSoap.GetInfoPaziente(GetInfoPazienteRequest request)
        {
            return base.Channel.GetInfoPaziente(request);
        }

        public InfoPazienteResponse GetInfoPaziente(string username, string password, string codFiscaleAssitito)
        {
            GetInfoPazienteRequest inValue = new GetInfoPazienteRequest();
            inValue.Body = new GetInfoPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscaleAssitito = codFiscaleAssitito;
            GetInfoPazienteResponse retVal = ((VALVIVEXServiceSoap)(this)).GetInfoPaziente(inValue);
            return retVal.Body.GetInfoPazienteResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetInfoPazienteResponse> VALVIVEXServiceSoap.GetInfoPazienteAsync(GetInfoPazienteRequest request)
        {
            return base.Channel.GetInfoPazienteAsync(request);
        }

        public System.Threading.Tasks.Task<GetInfoPazienteResponse> GetInfoPazienteAsync(string username, string password, string codFiscaleAssitito)
        {
            GetInfoPazienteRequest inValue = new GetInfoPazienteRequest();
            inValue.Body = new GetInfoPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscaleAssitito = codFiscaleAssitito;
            return ((VALVIVEXServiceSoap)(this)).GetInfoPazienteAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetInfoPazientiResponse VALVIVEXServiceSoap.GetInfoPazienti(GetInfoPazientiRequest request)
        {
            return base.Channel.GetInfoPazienti(request);
        }

        public InfoPazientiResponse GetInfoPazienti(string username, string password, string statoArruolamento, string statoPai, string PAttTemplate)
        {
            GetInfoPazientiRequest inValue = new GetInfoPazientiRequest();
            inValue.Body = new GetInfoPazientiRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.statoArruolamento = statoArruolamento;
            inValue.Body.statoPai = statoPai;
            inValue.Body.PAttTemplate = PAttTemplate;
            GetInfoPazientiResponse retVal = ((VALVIVEXServiceSoap)(this)).GetInfoPazienti(inValue);
            return retVal.Body.GetInfoPazientiResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetInfoPazientiResponse> VALVIVEXServiceSoap.GetInfoPazientiAsync(GetInfoPazientiRequest request)
        {
            return base.Channel.GetInfoPazientiAsync(request);
        }

        public System.Threading.Tasks.Task<GetInfoPazientiResponse> GetInfoPazientiAsync(string username, string password, string statoArruolamento, string statoPai, string PAttTemplate)
        {
            GetInfoPazientiRequest inValue = new GetInfoPazientiRequest();
            inValue.Body = new GetInfoPazientiRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.statoArruolamento = statoArruolamento;
            inValue.Body.statoPai = statoPai;
            inValue.Body.PAttTemplate = PAttTemplate;
            return ((VALVIVEXServiceSoap)(this)).GetInfoPazientiAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetPaiPazienteResponse VALVIVEXServiceSoap.GetPaiPaziente(GetPaiPazienteRequest request)
        {
            return base.Channel.GetPaiPaziente(request);
        }

        public PaiPazienteResponse GetPaiPaziente(string username, string password, string codFiscaleAssitito)
        {
            GetPaiPazienteRequest inValue = new GetPaiPazienteRequest();
            inValue.Body = new GetPaiPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscaleAssitito = codFiscaleAssitito;
            GetPaiPazienteResponse retVal = ((VALVIVEXServiceSoap)(this)).GetPaiPaziente(inValue);
            return retVal.Body.GetPaiPazienteResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetPaiPazienteResponse> VALVIVEXServiceSoap.GetPaiPazienteAsync(GetPaiPazienteRequest request)
        {
            return base.Channel.GetPaiPazienteAsync(request);
        }

        public System.Threading.Tasks.Task<GetPaiPazienteResponse> GetPaiPazienteAsync(string username, string password, string codFiscaleAssitito)
        {
            GetPaiPazienteRequest inValue = new GetPaiPazienteRequest();
            inValue.Body = new GetPaiPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscaleAssitito = codFiscaleAssitito;
            return ((VALVIVEXServiceSoap)(this)).GetPaiPazienteAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreaPazienteResponse VALVIVEXServiceSoap.CreaPaziente(CreaPazienteRequest request)
        {
            return base.Channel.CreaPaziente(request);
        }

        public ResponseBase CreaPaziente(string username, string password, string codFiscale, string Cognome, string Nome, string Sesso, string dataNascita, ICD9[] ListaICD9)
        {
            CreaPazienteRequest inValue = new CreaPazienteRequest();
            inValue.Body = new CreaPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscale = codFiscale;
            inValue.Body.Cognome = Cognome;
            inValue.Body.Nome = Nome;
            inValue.Body.Sesso = Sesso;
            inValue.Body.dataNascita = dataNascita;
            inValue.Body.ListaICD9 = ListaICD9;
            CreaPazienteResponse retVal = ((VALVIVEXServiceSoap)(this)).CreaPaziente(inValue);
            return retVal.Body.CreaPazienteResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<CreaPazienteResponse> VALVIVEXServiceSoap.CreaPazienteAsync(CreaPazienteRequest request)
        {
            return base.Channel.CreaPazienteAsync(request);
        }

        public System.Threading.Tasks.Task<CreaPazienteResponse> CreaPazienteAsync(string username, string password, string codFiscale, string Cognome, string Nome, string Sesso, string dataNascita, ICD9[] ListaICD9)
        {
            CreaPazienteRequest inValue = new CreaPazienteRequest();
            inValue.Body = new CreaPazienteRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.codFiscale = codFiscale;
            inValue.Body.Cognome = Cognome;
            inValue.Body.Nome = Nome;
            inValue.Body.Sesso = Sesso;
            inValue.Body.dataNascita = dataNascita;
            inValue.Body.ListaICD9 = ListaICD9;
            return ((VALVIVEXServiceSoap)(this)).CreaPazienteAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PazienteDaPCPResponse VALVIVEXServiceSoap.PazienteDaPCP(PazienteDaPCPRequest request)
        {
            return base.Channel.PazienteDaPCP(request);
        }

        public ResponseBase PazienteDaPCP(string username, string password, string AssistitoTipoCodice, string PCP)
        {
            PazienteDaPCPRequest inValue = new PazienteDaPCPRequest();
            inValue.Body = new PazienteDaPCPRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.AssistitoTipoCodice = AssistitoTipoCodice;
            inValue.Body.PCP = PCP;
            PazienteDaPCPResponse retVal = ((VALVIVEXServiceSoap)(this)).PazienteDaPCP(inValue);
            return retVal.Body.PazienteDaPCPResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<PazienteDaPCPResponse> VALVIVEXServiceSoap.PazienteDaPCPAsync(PazienteDaPCPRequest request)
        {
            return base.Channel.PazienteDaPCPAsync(request);
        }

        public System.Threading.Tasks.Task<PazienteDaPCPResponse> PazienteDaPCPAsync(string username, string password, string AssistitoTipoCodice, string PCP)
        {
            PazienteDaPCPRequest inValue = new PazienteDaPCPRequest();
            inValue.Body = new PazienteDaPCPRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.AssistitoTipoCodice = AssistitoTipoCodice;
            inValue.Body.PCP = PCP;
            return ((VALVIVEXServiceSoap)(this)).PazienteDaPCPAsync(inValue);
        }
    }
}
