/*
 * Declares an asynchronous REST client contract: a token lookup by codice fiscale, plus operations
 * that take a typed Request wrapper and return a Result, generic over the payload when data comes
 * back.
 */
namespace valvivex.CareMap.Presentation  {
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary> interfaccia per la generazione del client rest </summary>
    public interface IRestClient {
        /// <summary>
        /// Unlike the other members, it takes a bare codice fiscale string instead of a Request
        /// wrapper.
        /// </summary>
        Task<string> GetToken( string codiceFiscale );
        /// <summary>
        /// Returns the non-generic Result, as do SendNotification and AppSurveyToSend, so no
        /// payload comes back.
        /// </summary>
        Task<Result> ImportPatients( Request<ImportPatients> request );
        Task<Result> SendNotification( Request<NotificationsToSend> request );
        /// <summary>
        /// Status queries return their lists wrapped in the generic Result.
        /// </summary>
        Task<Result<List<ImportPatientStatus>>> GetImportPatientsStatus( Request<ImportPatientsStatus> request );
        Task<Result<List<Campaign>>> GetNotificationCampaigns( Request<NotificationCampaigns> request );
        Task<Result<List<CampaignStatus>>> GetNotificationCampaignStatus( Request<GetNotificationCampaignStatus> request );
        Task<Result<UnreadMessagesResponse>> GetUnreadMessagesAndDocuments( Request<GetUnreadMessages> request );
        Task<Result<GetPatientPersonalDocumentsResponse>> GetPatientPersonalDocuments( Request<GetPatientPersonalDocuments> request );
        Task<Result<DownloadPersonalDocumentResponse>> DownloadPersonalDocument( Request<DownloadPersonalDocument> request );
        Task<Result<PersonalDocumentToSendResponse>> PersonalDocumentToSend( Request<PersonalDocumentToSend> request );
        Task<Result<EnableChatResponse>> EnableChat( Request<EnableChatRequest> request );
        Task<Result<GetAppSurveysResponse>> GetAppSurveys( Request<GetAppSurveys> request );
        Task<Result> AppSurveyToSend( Request<AppSurveyToSend> request );
    }
}
