/*
 * Calls the remote service over one shared HttpClient, posting a signed camelCase JSON envelope to
 * a fixed relative path for each operation. Every operation except the token request first goes
 * through CreateRequest, which fetches a fresh token with GetToken and then replaces the client's
 * default Authorization and Date headers. So each operation costs two POSTs, and the Basic headers
 * set by GetToken never reach the operation's own POST. Operations catch every exception, token
 * failures included, log it and return it as a failed Result. GetToken alone throws, and always as
 * a TokenException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using valvivex.CareMap.Presentation.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace valvivex.CareMap.Presentation
{
    public class RestClient : IRestClient
    {
        /// <summary>
        /// Shared by all calls. Its default headers are rewritten before each POST, so they hold
        /// whatever the most recently prepared request set.
        /// </summary>
        private readonly HttpClient client;
        private readonly IConfiguration configuration;
        private readonly ICredentialsDataAccess credentialsDataAccess;

        public RestClient(IConfiguration configuration, ICredentialsDataAccess credentialsDataAccess)
            :this(configuration, credentialsDataAccess, null)
        {
            
        }

        /// <summary>
        /// A non-null handler replaces the default HttpClientHandler for every request; the public
        /// constructor passes null.
        /// </summary>
        internal RestClient(IConfiguration configuration, ICredentialsDataAccess credentialsDataAccess, System.Net.Http.HttpMessageHandler httpMessageHandler)
        {
            client = new HttpClient(httpMessageHandler ?? new HttpClientHandler());
            // Each operation posts to a relative path resolved against this address. Under
            // standard Uri resolution the configured URL needs a trailing slash, or its last
            // segment is replaced rather than extended.
            client.BaseAddress = new Uri(configuration.Get<string>("restServiceURL"));

            this.configuration = configuration;
            this.credentialsDataAccess = credentialsDataAccess;
        }

        /// <summary>
        /// Importazione pazienti da service box
        /// </summary>
        /// <param name="request">Lista di pazienti da importare</param>
        /// <returns></returns>
        public async Task<Result> ImportPatients(Request<ImportPatients> request)
        {
            try
            {
                // CreateRequest must complete before the POST because it fetches the token and
                // sets the headers this POST carries. Any failure inside it, a TokenException
                // included, lands in the catch below.
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                // The parsed body is not used; only whether an exception escapes decides between
                // Fail and Ok.
                await Response.ParseResponseAsync<Response>(await client.PostAsync("VALVIVEXRestService.svc/ImportPatient", content));
            }
            catch (Exception e)
            {
                // This call logs the full exception at Error level. The document, chat and
                // survey-list calls further down log only the message at Debug level.
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail(e);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Invio notifiche ai pazienti
        /// </summary>
        /// <param name="request">Notifiche da inviare</param>
        /// <returns></returns>
        public async Task<Result> SendNotification(Request<NotificationsToSend> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                await Response.ParseResponseAsync<Response>(await client.PostAsync("VALVIVEXRestService.svc/NotificationsToSend", content));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail(e);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Recupero del token
        /// </summary>
        /// <returns>Token</returns>
        public async Task<string> GetToken(string fiscalCode)
        {
            try
            {
                // Credentials are looked up by fiscal code. A null record skips the request and
                // reaches the TokenException below, which the catch then wraps once more.
                var credentials = credentialsDataAccess.Get(fiscalCode);
                if (credentials != null)
                {
                    // The password that is sent is the stored one passed through Rijndael.Cypher
                    // with the username as the second argument, not the stored value itself.
                    var password = Rijndael.Cypher(credentials.Password, credentials.Username);
                    // The text "username:password" is turned into ASCII bytes and then Base64. For
                    // example, user "a" with password "b" gives the header value "Basic YTpi".
                    var basicAuthentication = Encoding.ASCII.GetBytes($"{credentials.Username}:{password}");
                    var basicAuthenticationBase64Encoded = "Basic " + Convert.ToBase64String(basicAuthentication);
                    // Date is the UTC time as an RFC 1123 string, which is labelled GMT. The same
                    // string goes into the Date header and into the signed text, so both must come
                    // from this one variable.
                    var date = DateTime.UtcNow.ToString("R");
                    // The signed text is the exact Authorization value followed directly by the
                    // date, with no separator. Changing either header without signing again makes
                    // them disagree with the signature.
                    var signature = RSA.Encrypt(HSSignCertificate.Get(), basicAuthenticationBase64Encoded + date);

                    // Clearing first removes the Bearer and Date headers left by an earlier
                    // operation before the Basic ones are added.
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Add("Authorization", basicAuthenticationBase64Encoded);
                    client.DefaultRequestHeaders.Add("Date", date);

                    var request = new ServiceRequest<GetToken>()
                    {
                        Data = new GetToken() { OperatorFiscalCode = fiscalCode },
                        Signature = signature
                    };

                    // The camelCase naming strategy makes the envelope's Data and Signature
                    // serialize as "data" and "signature". CreateRequest uses the same settings.
                    var body = JsonConvert.SerializeObject(request, new JsonSerializerSettings()
                    {
                        ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
                        Formatting = Formatting.Indented
                    });

                    var content = new StringContent(body, Encoding.UTF8, "application/json");

                    // Only the Token field of the parsed response is returned to the caller.
                    return (await Response.ParseResponseAsync<GetTokenResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetToken", content))).Token;
                }
                throw new TokenException("Non e' stato possibile recuperare le credenziali del token");
            }
            catch (Exception e)
            {
                // Any failure, whether from data access, signing, transport or parsing, leaves as
                // a TokenException that wraps the original exception.
                throw new TokenException(e);
            }
        }

        /// <summary>
        /// Recupero stato importazione pazienti da CICLOPE
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<Result<List<ImportPatientStatus>>> GetImportPatientsStatus(Request<ImportPatientsStatus> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                var response = await Response.ParseResponseAsync<ImportPatientsStatusResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetImportPatientsStatus", content));
                // Only the Patients list is returned; the rest of the parsed response is dropped.
                return Result.Ok<List<ImportPatientStatus>>(response.Patients);
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail<List<ImportPatientStatus>>(e);
            }
        }

        /// <summary>
        /// Recupero stato inviio notifiche ai pazienti pazienti
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<Result<List<Campaign>>> GetNotificationCampaigns(Request<NotificationCampaigns> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                var response = await Response.ParseResponseAsync<NotificationCampaignsResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetNotificationCampaigns", content));
                return Result.Ok<List<Campaign>>(response.Campaigns);
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail<List<Campaign>>(e);
            }
        }

        public async Task<Result<List<CampaignStatus>>> GetNotificationCampaignStatus(Request<GetNotificationCampaignStatus> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                var response = await Response.ParseResponseAsync<GetNotificationCampaignStatusResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetNotificationCampaignStatus", content));
                // The campaign status list is read from the response's Patients property.
                return Result.Ok<List<CampaignStatus>>(response.Patients);
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail<List<CampaignStatus>>(e);
            }
        }

        public async Task<Result<UnreadMessagesResponse>> GetUnreadMessagesAndDocuments(Request<GetUnreadMessages> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                // The whole parsed response is returned, not one list taken from it.
                return Result.Ok(await Response.ParseResponseAsync<UnreadMessagesResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetUnreadMessaggesAndDocuments", content)));
            }
            catch (Exception e)
            {
                // Only the message text is logged, at Debug level, so the stack trace of these
                // failures is not written.
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<UnreadMessagesResponse>(e);
            }
        }

        public async Task<Result<GetPatientPersonalDocumentsResponse>> GetPatientPersonalDocuments(Request<GetPatientPersonalDocuments> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                return Result.Ok(await Response.ParseResponseAsync<GetPatientPersonalDocumentsResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetPatientPersonalDocuments", content)));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<GetPatientPersonalDocumentsResponse>(e);
            }
        }

        public async Task<Result<DownloadPersonalDocumentResponse>> DownloadPersonalDocument(Request<DownloadPersonalDocument> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                return Result.Ok(await Response.ParseResponseAsync<DownloadPersonalDocumentResponse>(await client.PostAsync("VALVIVEXRestService.svc/DownloadPersonalDocument", content)));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<DownloadPersonalDocumentResponse>(e);
            }
        }

        public async Task<Result<PersonalDocumentToSendResponse>> PersonalDocumentToSend(Request<PersonalDocumentToSend> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                return Result.Ok(await Response.ParseResponseAsync<PersonalDocumentToSendResponse>(await client.PostAsync("VALVIVEXRestService.svc/PersonalDocumentToSend", content)));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<PersonalDocumentToSendResponse>(e);
            }
        }

        public async Task<Result<EnableChatResponse>> EnableChat(Request<EnableChatRequest> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                return Result.Ok(await Response.ParseResponseAsync<EnableChatResponse>(await client.PostAsync("VALVIVEXRestService.svc/EnableChat", content)));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<EnableChatResponse>(e);
            }
        }

        public async Task<Result<GetAppSurveysResponse>> GetAppSurveys(Request<GetAppSurveys> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                var response = await Response.ParseResponseAsync<GetAppSurveysResponse>(await client.PostAsync("VALVIVEXRestService.svc/GetAppSurveys", content));
                return Result.Ok(response);
            }
            catch (Exception e)
            {
                Logging.Log.Current.Debug(e.Message);
                return Result.Fail<GetAppSurveysResponse>(e);
            }
        }

        public async Task<Result> AppSurveyToSend(Request<AppSurveyToSend> request)
        {
            try
            {
                var content = new StringContent(await CreateRequest(request), Encoding.UTF8, "application/json");
                await Response.ParseResponseAsync<Response>(await client.PostAsync("VALVIVEXRestService.svc/AppSurveyToSend", content));
            }
            catch (Exception e)
            {
                Logging.Log.Current.Error(e, e.Message);
                return Result.Fail(e);
            }

            return Result.Ok();
        }

        /// <summary>
        /// Builds the JSON body for every operation except GetToken. As a side effect it sets the
        /// shared client's headers for the POST that follows, so the caller must send that POST
        /// right after awaiting this method.
        /// </summary>
        private async Task<string> CreateRequest<T>(Request<T> request)
        {
            // GetToken sets its own Basic headers on the shared client, so it must finish before
            // the Bearer headers below are set. Its TokenException propagates to the calling
            // operation's catch.
            var token = await GetToken(request.UserFiscalCode);
            var authentication = "Bearer " + token;
            // The date is an RFC 1123 UTC string, and this one value feeds both the Date header
            // and the signed text.
            var date = DateTime.UtcNow.ToString("R");

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Authorization", authentication ?? "");
            client.DefaultRequestHeaders.Add("Date", date);

            // The signature covers "Bearer " plus the token, followed directly by the date string,
            // which matches the two headers just set.
            var serviceRequest = new ServiceRequest<T>()
            {
                Data = request.Data,
                Signature = RSA.Encrypt(HSSignCertificate.Get(), authentication + date)
            };

            return JsonConvert.SerializeObject(serviceRequest, new JsonSerializerSettings()
            {
                ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
                Formatting = Formatting.Indented
            });
        }
    }
}
