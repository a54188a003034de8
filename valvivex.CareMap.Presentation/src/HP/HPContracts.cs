namespace valvivex.CareMap.Presentation.HP {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// Joins the service contract with IClientChannel, so a proxy made by a ChannelFactory of this
    /// type can be called and also opened, closed or disposed as a WCF channel.
    /// </summary>
    public interface VALVIVEXServiceSoapChannel : VALVIVEXServiceSoap, IClientChannel {
    }

    /// <summary>
    /// With IsWrapped false no wrapper element is added, so the Body member's own element, here
    /// GetToken, is the direct child of the SOAP body; the same holds for every message contract
    /// below.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class GetTokenRequest {
        /// <summary>
        /// Requests are named after the operation and responses after the operation plus Response,
        /// as GetToken and GetTokenResponse.
        /// </summary>
        [MessageBodyMember(Name = "GetToken", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetTokenRequestBody Body;
    }

    /// <summary>
    /// EmitDefaultValue false drops any null string, so an unset parameter is absent from the XML
    /// rather than sent empty.
    /// </summary>
    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetTokenRequestBody {
        /// <summary>
        /// Order fixes the element sequence username, password, codCartellaClinica,
        /// verCartellaClinica; the serializer reads in this sequence too, so renumbering changes
        /// the contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string codCartellaClinica;
        [DataMember(EmitDefaultValue = false, Order = 3)] public string verCartellaClinica;
    }

    [MessageContract(IsWrapped = false)]
    public class GetTokenResponse {
        [MessageBodyMember(Name = "GetTokenResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetTokenResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetTokenResponseBody {
        /// <summary>
        /// A missing result element leaves GetTokenResult null, so it must be tested before Token
        /// or Error is read.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public TokenResponse GetTokenResult;
    }

    [MessageContract(IsWrapped = false)]
    public class GetInfoPazienteRequest {
        [MessageBodyMember(Name = "GetInfoPaziente", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetInfoPazienteRequestBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetInfoPazienteRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string codFiscaleAssitito;
    }

    [MessageContract(IsWrapped = false)]
    public class GetInfoPazienteResponse {
        [MessageBodyMember(Name = "GetInfoPazienteResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetInfoPazienteResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetInfoPazienteResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public InfoPazienteResponse GetInfoPazienteResult;
    }

    [MessageContract(IsWrapped = false)]
    public class GetInfoPazientiRequest {
        [MessageBodyMember(Name = "GetInfoPazienti", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetInfoPazientiRequestBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetInfoPazientiRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        /// <summary>
        /// The values after the credentials are each omitted when null, so a call may send any
        /// subset of them.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 2)] public string statoArruolamento;
        [DataMember(EmitDefaultValue = false, Order = 3)] public string statoPai;
        [DataMember(EmitDefaultValue = false, Order = 4)] public string PAttTemplate;
    }

    [MessageContract(IsWrapped = false)]
    public class GetInfoPazientiResponse {
        [MessageBodyMember(Name = "GetInfoPazientiResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetInfoPazientiResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetInfoPazientiResponseBody {
        /// <summary>
        /// InfoPazientiResponse declares no data members of its own, so only the inherited Error is
        /// read from this result.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public InfoPazientiResponse GetInfoPazientiResult;
    }

    [MessageContract(IsWrapped = false)]
    public class GetPaiPazienteRequest {
        [MessageBodyMember(Name = "GetPaiPaziente", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetPaiPazienteRequestBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetPaiPazienteRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string codFiscaleAssitito;
    }

    [MessageContract(IsWrapped = false)]
    public class GetPaiPazienteResponse {
        [MessageBodyMember(Name = "GetPaiPazienteResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public GetPaiPazienteResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class GetPaiPazienteResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public PaiPazienteResponse GetPaiPazienteResult;
    }

    [MessageContract(IsWrapped = false)]
    public class CreaPazienteRequest {
        [MessageBodyMember(Name = "CreaPaziente", Namespace = "http://healthplatform/hes/", Order = 0)]
        public CreaPazienteRequestBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class CreaPazienteRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string codFiscale;
        [DataMember(EmitDefaultValue = false, Order = 3)] public string Cognome;
        [DataMember(EmitDefaultValue = false, Order = 4)] public string Nome;
        [DataMember(EmitDefaultValue = false, Order = 5)] public string Sesso;
        /// <summary>
        /// dataNascita is a plain string, so its format is whatever the caller puts in it; nothing
        /// here converts a date.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 6)] public string dataNascita;
        /// <summary>
        /// Written as a sequence of ICD9 elements; since ICD9 declares no data members, each item
        /// serializes as an empty element, and a null list is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 7)] public ICD9[] ListaICD9;
    }

    [MessageContract(IsWrapped = false)]
    public class CreaPazienteResponse {
        [MessageBodyMember(Name = "CreaPazienteResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public CreaPazienteResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class CreaPazienteResponseBody {
        /// <summary>
        /// CreaPaziente, like PazienteDaPCP, answers with a plain ResponseBase, so its only result
        /// content is the optional Error.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public ResponseBase CreaPazienteResult;
    }

    [MessageContract(IsWrapped = false)]
    public class PazienteDaPCPRequest {
        [MessageBodyMember(Name = "PazienteDaPCP", Namespace = "http://healthplatform/hes/", Order = 0)]
        public PazienteDaPCPRequestBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class PazienteDaPCPRequestBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string username;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string password;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string AssistitoTipoCodice;
        [DataMember(EmitDefaultValue = false, Order = 3)] public string PCP;
    }

    [MessageContract(IsWrapped = false)]
    public class PazienteDaPCPResponse {
        [MessageBodyMember(Name = "PazienteDaPCPResponse", Namespace = "http://healthplatform/hes/", Order = 0)]
        public PazienteDaPCPResponseBody Body;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class PazienteDaPCPResponseBody {
        [DataMember(EmitDefaultValue = false, Order = 0)] public ResponseBase PazienteDaPCPResult;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class Error {
        /// <summary>
        /// ErrorNumber lacks EmitDefaultValue false, so it is always written, 0 included, while
        /// ErrorDescription is dropped when null.
        /// </summary>
        [DataMember(Order = 0)] public int ErrorNumber;
        [DataMember(EmitDefaultValue = false, Order = 1)] public string ErrorDescription;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class ResponseBase {
        /// <summary>
        /// Omitted when null. Base members are serialized before derived ones, so in every response
        /// Error comes first and the subclass fields, numbered from 1, follow.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)] public Error Error;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class TokenResponse : ResponseBase {
        [DataMember(EmitDefaultValue = false, Order = 1)] public string Token;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class AssistitoTipo {
        [DataMember(EmitDefaultValue = false, Order = 0)] public string Codice;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class InfoPazienteResponse : ResponseBase {
        [DataMember(EmitDefaultValue = false, Order = 1)] public AssistitoTipo[] ListaAssistitoTipo;
        [DataMember(EmitDefaultValue = false, Order = 2)] public string StatoPai;
        [DataMember(EmitDefaultValue = false, Order = 3)] public string IdPCP;
        /// <summary>
        /// Nullable dates: an absent element leaves null rather than DateTime.MinValue, and a null
        /// value is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 4)] public DateTime? DataInizioPai;
        [DataMember(EmitDefaultValue = false, Order = 5)] public DateTime? DataFinePai;
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class InfoPazientiResponse : ResponseBase {
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class PaiPazienteResponse : ResponseBase {
    }

    [DataContract(Namespace = "http://healthplatform/hes/")]
    public class ICD9 {
    }
}
