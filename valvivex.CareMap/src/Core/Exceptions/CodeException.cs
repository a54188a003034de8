/*
 * Numeric error codes: 0 for no error, the 1000s for certificate problems, 2000 for a failed
 * service call and 9999 for anything unhandled.
 */
namespace valvivex.CareMap.Core.Exceptions
{
    public enum CodeException
    {
        NO_ERROR = 0,
        CERTIFICATE_NOT_SELECTED = 1000,

        CERTIFICATE_NOT_FOUND = 1005,

        SERVICE_CALL_EXCEPTION = 2000,

        UNHANDLED = 9999,

    }
}
