/*
 * Defines the JSON request and response types exchanged with a REST service, plus a SOAP client
 * for a separate patient service. Every REST response derives from Response, whose
 * ParseResponseAsync turns an HTTP reply into the typed object or throws an exception built by
 * RestExceptionFactory. Client keeps one WCF channel factory and opens a fresh channel for each
 * call through Service. After the call it turns a non-null Error in the result into an
 * InvalidOperationException, and it aborts the channel on transport exceptions, which also
 * rebuilds the factory. It then closes the channel only if it is still open.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;
using System.Security.Cryptography;

namespace valvivex.CareMap.Presentation
{
    public class GetAppSurveys
    {
        public string OperatorFiscalCode { get; set; }
    }

    public class GetAppSurveysResponse : Response
    {
        public IEnumerable<AppSurvey> AppSurveys { get; set; }
    }

    public class AppSurvey
    {
        public int IdAppSurvey { get; set; }

        public string Name { get; set; }

        public string Note { get; set; }
    }

    public class PersonalDocumentToSend
    {
        public string OperatorFiscalCode { get; set; }
        
        public string PersonalDocumentName { get; set; }

        public string File { get; set; }

        public string Filename { get; set; }

        public int Type { get; set; }

        public string Note { get; set; }
        
        public string Patient { get; set; }
    }

    public class PersonalDocumentToSendResponse : Response
    {
        public int IdPersonalDocument { get; set; }
    }

    public class GetNotificationCampaignStatus
    {
        public string IdCampaign { get; set; }
    }

    public class GetNotificationCampaignStatusResponse : Response
    {
        public List<CampaignStatus> Patients { get; set; }
    }

    public class Campaign
    {
        public string IDCampaign { get; set; }
        public DateTime Date { get; set; }
        public string MessageText { get; set; }
        public string RecipientsNumber { get; set; }
    }
    
    public class DownloadPersonalDocument
    {
        public string OperatorFiscalCode { get; set; }

        public int IdPersonalDocument { get; set; }

        public string Patient { get; set; }

        public int PersonalDocumentSource { get; set; }
    }

    public class DownloadPersonalDocumentResponse : Response
    {
        public string PersonalDocument { get; set; }
    }

    public class GetPatientPersonalDocumentsResponse : Response
    {
        public IEnumerable<DocumentPatient> DocumentsPatients { get; set; }
    }

    public class DocumentPatient
    {
        public DateTime Date{ get; set; }
        public int IdPersonalDocument { get; set; }
        public string PersonalDocument { get; set; }
        public int PersonalDocumentSource { get; set; }
        public int PersonalDocumentType { get; set; }
        public string PersonalDocumentFilename { get; set; }
        public bool PersonalDocumentReaded { get; set; }
        public int PersonalDocumentCreatedby { get; set; }
    }

    public class GetPatientPersonalDocuments
    {
        public string OperatorFiscalCode { get; set; }
        public string patient { get; set; }
    }

    public class ImportPatientsStatus
    {
        public string OperatorOMCode { get; set; }

        public string OperatorFiscalCode { get; set; }

        public List<string> Patients { get; set; }
    }

    public class PatientREST
    {
        public string FiscalCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BirthDate { get; set; }
        public string Gender { get; set; }
        public string ExternalCode { get; set; }
        public string PhoneNumber { get; set; }
        public string MailAddress { get; set; }
        public int SendAppCredentials { get; set; }
    }


    /// <summary>
    /// The constructor gives every new instance a non-null PresaInCarico, but the public setter can
    /// still replace it with null.
    /// </summary>
    public class PatientSOAP
    {
        public PatientSOAP()
        {
            PresaInCarico = new PresaInCarico();
        }

        public string CodiceFiscale { get; set; }

        public bool PazienteTelemonitoraggio { get; set; }

        public bool PazienteNonTrovato { get; set; }

        public PresaInCarico PresaInCarico { get; set; }
    }

    public class PresaInCarico
    {
        public string StatoArruolamento { get; set; }

        public DateTime? DataInizioPai { get; set; }

        public DateTime? DataFinePai { get; set; }

        public string IdPCP { get; set; }

        public string StatoPai { get; set; }
    }

    public class Client : IClient
    {
        /// <summary>
        /// This field is shared by every call on this instance and is not readonly because Abort
        /// swaps in a new factory built from this one's endpoint.
        /// </summary>
        private System.ServiceModel.ChannelFactory<HP.VALVIVEXServiceSoapChannel> channelFactory;

        /// <summary>
        /// The constructor throws ArgumentException when the "serviceUrl" configuration value is
        /// null, empty or whitespace, so a Client never exists without an endpoint.
        /// </summary>
        public Client(IConfiguration configuration)
        {
            var serviceUrl = configuration.Get("serviceUrl");
            if (string.IsNullOrWhiteSpace(serviceUrl))
            {
                throw new ArgumentException("serviceUrl");
            }

            //Parametri di binding
            System.ServiceModel.BasicHttpBinding basicHttpBinding = new System.ServiceModel.BasicHttpBinding()
            {
                MaxBufferSize = Int32.MaxValue,
                MaxReceivedMessageSize = Int32.MaxValue
            };
            if (serviceUrl.StartsWith("https"))
            {
                basicHttpBinding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.Transport;
                basicHttpBinding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            }
            else
            {
                basicHttpBinding.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
            }

            //Endpoint
            var endpointAddress = new System.ServiceModel.EndpointAddress(serviceUrl);
            // The factory is only configured here; channels are created from it per call by the
            // Service property.
            channelFactory = new System.ServiceModel.ChannelFactory<HP.VALVIVEXServiceSoapChannel>(basicHttpBinding, endpointAddress);
        }

        /// <summary>
        /// Effettua la creazione e l'apertura di un nuovo canale verso il servizio del terzo
        /// </summary>
        /// <returns>istanza del canale verso il servizio del terzo</returns>
        private HP.VALVIVEXServiceSoapChannel Service
        {
            get
            {
                // Every read returns a distinct channel, so each method reads Service once into a
                // local and uses that same instance for the call, Abort and Close.
                return channelFactory.CreateChannel();
            }
        }

        /// <summary>
        /// Aborting a channel may take the factory's transport with it (Mono does), so the factory
        /// is built again for the calls that follow.
        /// </summary>
        private void Abort(HP.VALVIVEXServiceSoapChannel service)
        {
            service.Abort();
            // The new factory reuses the binding and address of the current one, so it keeps the
            // size limits and security mode set in the constructor.
            channelFactory = new System.ServiceModel.ChannelFactory<HP.VALVIVEXServiceSoapChannel>(channelFactory.Endpoint.Binding, channelFactory.Endpoint.Address);
        }

        /// <summary>
        /// An aborted channel is already closed.
        /// </summary>
        private static void Close(HP.VALVIVEXServiceSoapChannel service)
        {
            // Channels in the Created, Faulted or Closed state are skipped, so the finally blocks
            // never call Close on a channel that Abort has already torn down.
            if (service.State == System.ServiceModel.CommunicationState.Opened)
            {
                service.Close();
            }
        }
        /// <summary>
        /// Effettua la chiamata al servizio relativo per la creazione di un Token
        /// </summary>
        /// <param name="username">Username di Autenticazione Servizio</param>
        /// <param name="password">Password di Autenticazione Servizio</param>
        /// <returns>Token di autenticazione</returns>
        public string GetToken(string username, string password, string cartellaClinica, string versione)
        {
            // The clinical-record code and version are passed through unchanged to
            // codCartellaClinica and verCartellaClinica.
            var request = new HP.GetTokenRequest() { Body = new HP.GetTokenRequestBody() { username = username, password = password, codCartellaClinica = cartellaClinica, verCartellaClinica = versione } };
            var service = Service;
            try
            {
                // The null-conditional chain maps a missing response, body or result to null, and
                // each of these is reported with the same "500" message.
                var response = service.GetToken(request)?.Body?.GetTokenResult;
                if (response == null)
                {
                    throw new InvalidOperationException("500 - Il servizio non ha restituito alcuna risposta");
                }
                if (response.Error != null)
                {
                    // The service's error becomes the exception message "number - description", so
                    // ErrorNumber 7 with description "X" gives "7 - X".
                    throw new InvalidOperationException($"{response.Error.ErrorNumber} - {response.Error.ErrorDescription}");
                }
                return response.Token;
            }
            catch (Exception ex)
            {
                // Only transport-level failures abort the channel; the InvalidOperationExceptions
                // thrown above leave it open, and the finally block closes it normally. Abort runs
                // before the finally block, so Close then sees a non-Opened channel.
                if (ex is TimeoutException || ex is System.ServiceModel.CommunicationException || ex is System.ServiceModel.FaultException)
                {
                    Abort(service);
                }
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            finally
            {
                Close(service);
            }
        }

        /// <summary>
        /// This is the asynchronous form of GetToken, with the clinical-record code and version
        /// made optional and sent as null when omitted; the finally block runs only after the
        /// awaited call completes or fails.
        /// </summary>
        public async Task<string> GetTokenAsync(string username, string password, string codiceCartellaClinica = null, string versioneCartellaClinica = null)
        {
            var request = new HP.GetTokenRequest() { Body = new HP.GetTokenRequestBody() { username = username, password = password, codCartellaClinica = codiceCartellaClinica, verCartellaClinica = versioneCartellaClinica } };
            var service = Service;
            try
            {
                var response = (await service.GetTokenAsync(request))?.Body?.GetTokenResult;
                if (response == null)
                {
                    throw new InvalidOperationException("500 - Il servizio non ha restituito alcuna risposta");
                }
                if (response.Error != null)
                {
                    throw new InvalidOperationException($"{response.Error.ErrorNumber} - {response.Error.ErrorDescription}");
                }
                return response.Token;
            }
            catch (Exception ex)
            {
                if (ex is TimeoutException || ex is System.ServiceModel.CommunicationException || ex is System.ServiceModel.FaultException)
                {
                    Abort(service);
                }
                throw;
            }
            finally
            {
                Close(service);
            }
        }

        /// <summary>
        /// Effettua la chiamata al servizio relativo all'estrazione delle info su un paziente
        /// </summary>
        /// <param name="codiceFiscaleAssistito">Codice Fiscale dell'assistito da ricercare</param>
        /// <param name="username">Username di Autenticazione Servizio</param>
        /// <param name="password">Password di Autenticazione Servizio</param>
        /// <returns>Info sul paziente</returns>
        public async Task<PatientSOAP> GetInfoPaziente(string codiceFiscaleAssistito, string username, string password) => await Task.Run(async () =>
        {
            var request = new HP.GetInfoPazienteRequest() { Body = new HP.GetInfoPazienteRequestBody() { codFiscaleAssitito = codiceFiscaleAssistito, username = username, password = password } };

            bool pazienteNonTrovatoInHP = false;
            var service = Service;

            try
            {
                var response = (await service.GetInfoPazienteAsync(request))?.Body?.GetInfoPazienteResult;
                if (response == null)
                {
                    throw new InvalidOperationException("500 - Il servizio non ha restituito alcuna risposta");
                }
                // Error number 410 is not treated as a failure: it means the patient was not
                // found, and every other error number throws.
                if (response.Error != null && response.Error.ErrorNumber != 410)
                {
                    throw new InvalidOperationException($"{response.Error.ErrorNumber} - {response.Error.ErrorDescription}");
                }
                if (response.Error != null && response.Error.ErrorNumber == 410)
                {
                    pazienteNonTrovatoInHP = true;
                }

                return new PatientSOAP()
                {
                    
                    PazienteTelemonitoraggio = pazienteNonTrovatoInHP ? false : response.ListaAssistitoTipo.Any(s => s.Codice == "TELEMONITORAGGIO"),
                    CodiceFiscale = codiceFiscaleAssistito,
                    PazienteNonTrovato = pazienteNonTrovatoInHP,
                    PresaInCarico = new PresaInCarico { StatoArruolamento = response.StatoPai, StatoPai = response.StatoPai, IdPCP = response.IdPCP, DataInizioPai = response.DataInizioPai, DataFinePai = response.DataFinePai }
                };
            }
            catch (Exception ex)
            {
                if (ex is TimeoutException || ex is System.ServiceModel.CommunicationException || ex is System.ServiceModel.FaultException)
                {
                    Abort(service);
                }
                throw;
            }
            finally
            {
                Close(service);
            }
        });
        /// <summary>
        /// Effettua la chiamata al servizio relativo all'inserimento del paziente tramite un pcp
        /// </summary>
        /// <param name="pcpBase64"> XML in base 64 contenete le informazioni del paziente (vedi dati rilevati)</param>
        /// <param name="username">Username di Autenticazione Servizio</param>
        /// <param name="password">Password di Autenticazione Servizio</param>
        /// <returns></returns>
        public async Task PazienteDaPCP(string pcpBase64, string username, string password)
        {
            // The patient type code is fixed to "TELEMONITORAGGIO", the same code GetInfoPaziente
            // looks for.
            var request = new HP.PazienteDaPCPRequest() { Body = new HP.PazienteDaPCPRequestBody() { AssistitoTipoCodice = "TELEMONITORAGGIO", PCP = pcpBase64, username = username, password = password } };
            var service = Service;
            try
            {
                var response = (await service.PazienteDaPCPAsync(request))?.Body?.PazienteDaPCPResult;
                if (response == null)
                {
                    throw new InvalidOperationException("500 - Il servizio non ha restituito alcuna risposta");
                }
                // Error numbers 411, 412, 420 and 421 let the method complete normally, exactly as
                // if there were no error, so the caller cannot tell them apart from success; any
                // other error number throws.
                int[] nonLevareErrori = { 411, 412, 420, 421 };
                if (response.Error != null && !nonLevareErrori.Contains(response.Error.ErrorNumber))
                {
                    throw new InvalidOperationException($"{response.Error.ErrorNumber} - {response.Error.ErrorDescription}");
                }
            }
            catch (Exception ex)
            {
                if (ex is TimeoutException || ex is System.ServiceModel.CommunicationException || ex is System.ServiceModel.FaultException)
                {
                    Abort(service);
                }
                throw;
            }
            finally
            {
                Close(service);
            }
        }
    }

    /// <summary>
    /// RestExceptionFactory maps errors for this exact type to TokenException instead of
    /// BaseException.
    /// </summary>
    public class GetTokenResponse : Response
    {
        public string Token { get; set; }
    }

    public class ImportPatientsStatusResponse : Response
    {
        public List<ImportPatientStatus> Patients { get; set; }
    }

    public class ImportPatientStatus
    {
        public string FiscalCode { get; set; }
        public int PatientStatus { get; set; }
        public int AppStatus { get; set; }
        public int ChatEnabled { get; set; }
        public DateTime AppLastOpening { get; set; }
        public DateTime AppLastNotificationReceived { get; set; }
        public int ChatCallEnabled { get; set; }
    }

    public class NotificationsToSend
    {
        /// <summary>
        /// Explicit camelCase names fix the JSON keys whatever naming settings the serializer uses.
        /// </summary>
        [JsonProperty("idCampaign")]
        public string IdCampaign { get; set; }

        [JsonProperty("messageText")]
        public string MessageText { get; set; }

        [JsonProperty("patients")]
        public List<string> Patients { get; set; }
    }

    /// <summary>
    /// Envelope pairing the acting user's fiscal code with a typed payload.
    /// </summary>
    public class Request<T>
    {
        public string UserFiscalCode { get; set; }

        public T Data { get; set; }
    }

    public class Response
    {
        /// <summary>
        /// Zero means success; any other value makes ParseResponseAsync throw even when the HTTP
        /// status was successful.
        /// </summary>
        public int ErrorCode { get; set; }

        public string ErrorDescription { get; set; }

        /// <summary>
        /// Reads and deserializes the body only for a success status code; a non-success reply
        /// throws with code -9 and the message "StatusCode - ReasonPhrase", for example "NotFound -
        /// Not Found" for a 404.
        /// </summary>
        public static async Task<TResponse> ParseResponseAsync<TResponse>(HttpResponseMessage response) where TResponse : Response
        {
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                // UnixDateTimeConverter reads every DateTime in the response, such as
                // DocumentPatient.Date or Campaign.Date, from a JSON Unix timestamp in seconds.
                var convertedResponse = JsonConvert.DeserializeObject<TResponse>(json, new UnixDateTimeConverter());
                if (convertedResponse.ErrorCode != 0)
                {
                    // The exception is built by the factory and thrown here; the factory itself
                    // only returns it.
                    throw RestExceptionFactory.Get<TResponse>(convertedResponse.ErrorCode, convertedResponse.ErrorDescription);
                }
                return convertedResponse;
            }
            else
            {
                throw RestExceptionFactory.Get<TResponse>(-9, $"{response.StatusCode} - {response.ReasonPhrase}");
            }
        }
    }

    public class GetToken
    {
        public string OperatorFiscalCode { get; set; }
    }

    public class ImportPatients
    {
        public string OperatorOMCode { get; set; }

        public string OperatorFiscalCode { get; set; }


        /// <summary>
        /// StringEnumConverter writes PatientTypeCode as the enum member's name rather than its
        /// numeric value.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public PatientType PatientTypeCode { get; set; }

        public List<PatientREST> Patients { get; set; }
    }

    public class RestExceptionFactory
    {
        /// <summary>
        /// The branch compares exact types, so only GetTokenResponse itself yields TokenException,
        /// which keeps the code and description separate. Any other type, including one derived
        /// from GetTokenResponse, gets a BaseException with the message "code - description".
        /// </summary>
        public static Exceptions.BaseException Get<T>(int errorCode, string errorDescription)
            where T : Response
        {
            Exceptions.BaseException exception;
            if (typeof(T) == typeof(GetTokenResponse))
            {
                exception = new Exceptions.TokenException(errorDescription, errorCode);
            }
            else
            {
                exception = new Exceptions.BaseException($"{errorCode} - {errorDescription}");
            }
            return exception;
        }
    }

    /// <summary>
    /// This type has no members and serializes to an empty JSON object.
    /// </summary>
    public class NotificationCampaigns
    {
    }

    public class NotificationCampaignsResponse : Response
    {
        public List<Campaign> Campaigns { get; set; }
    }

    /// <summary>
    /// Internal envelope carrying a typed payload together with a signature string.
    /// </summary>
    class ServiceRequest<T>
    {
        public T Data { get; set; }

        public string Signature { get; set; }
    }

    public class GetUnreadMessages
    {
        public string OperatorFiscalCode { get; set; }
    }

    public class UnreadMessagesResponse : Response
    {
        public int UnreadMessages { get; set; }
        public IEnumerable<UnreadDocument> Documents { get; set; }
    }

    public class UnreadDocument
    {
        public string Patient { get; set; }
        public int UnreadDocuments { get; set; }
    }
}
