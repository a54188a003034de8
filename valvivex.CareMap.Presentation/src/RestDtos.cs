/*
 * Plain DTOs of the REST calls, with public setters so a serializer can fill them.
 */
using System.Collections.Generic;

namespace valvivex.CareMap.Presentation
{
    public class CampaignStatus
    {
        public string FiscalCode { get; set; }
        public int Status { get; set; }
    }

    public class EnableChatRequest
    {
        public string OperatorFiscalCode { get; set; }
        public string Patient { get; set; }
        /// <summary>
        /// ChatEnabled and ChatCallEnabled are ints, not bools, so these flags travel as numbers.
        /// </summary>
        public int ChatEnabled { get; set; }
        public int ChatCallEnabled { get; set; }
    }

    /// <summary>
    /// Adds no members to Response.
    /// </summary>
    public class EnableChatResponse : Response
    {
    }

    public class AppSurveyToSend
    {
        public string OperatorFiscalCode { get; set; }
        public int IdAppSurvey { get; set; }
        public List<string> Patients { get; set; }
    }
}
