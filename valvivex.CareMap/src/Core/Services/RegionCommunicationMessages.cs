using System.Runtime.Serialization;
using System.ServiceModel;

namespace valvivex.CareMap.Core.Services
{
    [MessageContract(IsWrapped = false)]
    public class GetRegionDemandRequest
    {
        [MessageBodyMember(Name = "GetRegionDemand", Namespace = "http://tempuri.org/", Order = 0)]
        public GetRegionDemandRequestBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class GetRegionDemandRequestBody
    {
        /// <summary>
        /// demandId lacks EmitDefaultValue false, so it is always sent, 0 included.
        /// </summary>
        [DataMember(Order = 0)]
        public long demandId;
    }

    [MessageContract(IsWrapped = false)]
    public class GetRegionDemandResponse
    {
        [MessageBodyMember(Name = "GetRegionDemandResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public GetRegionDemandResponseBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class GetRegionDemandResponseBody
    {
        /// <summary>
        /// The byte array is serialized as Base64 text; a missing element leaves it null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public byte[] GetRegionDemandResult;
    }

    [MessageContract(IsWrapped = false)]
    public class FinalizeAnswerRequest
    {
        [MessageBodyMember(Name = "FinalizeAnswer", Namespace = "http://tempuri.org/", Order = 0)]
        public FinalizeAnswerRequestBody Body;
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class FinalizeAnswerRequestBody
    {
        /// <summary>
        /// xmlResponse comes before demandId and is omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Order = 0)]
        public string xmlResponse;

        [DataMember(Order = 1)]
        public long demandId;
    }

    [MessageContract(IsWrapped = false)]
    public class FinalizeAnswerResponse
    {
        [MessageBodyMember(Name = "FinalizeAnswerResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public FinalizeAnswerResponseBody Body;
    }

    /// <summary>
    /// No members: the reply carries only its empty FinalizeAnswerResponse element.
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class FinalizeAnswerResponseBody
    {
    }
}
