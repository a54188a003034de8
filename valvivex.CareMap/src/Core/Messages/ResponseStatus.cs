/*
 * Response outcomes whose numbers follow HTTP status codes.
 */
namespace valvivex.CareMap.Core.Messages
{
    public enum ResponseStatus
    {
        SUCCESS = 200,
        ERROR = 500,
        NO_RESPONSE = 300,
    }
}
