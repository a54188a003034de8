/*
 * Represents a failed call to the remote service, holding a numeric code and a message that always
 * starts with the fixed text "Errore nell'invocazione del servizio".
 */
using System;

namespace valvivex.CareMap.Presentation.Exceptions
{
    public class RestException : BaseException
    {
        /// <summary>
        /// The code this error was created with; 0 when it wraps another exception.
        /// </summary>
        public int InternalErrorCode { get; private set; }

        public RestException(string message, int internalErrorCode) : base(message)
        {
            InternalErrorCode = internalErrorCode;
        }

        /// <summary>
        /// A message given without a code gets the code -9.
        /// </summary>
        public RestException(string message) : this(message, -9)
        {
        }

        public RestException(Exception ex) : base(ex)
        {
        }

        /// <summary>
        /// For example, a base message "timeout" reads "Errore nell'invocazione del servizio -
        /// timeout". A null or empty base message yields the prefix alone.
        /// </summary>
        public override string Message
        {
            get
            {
                if (string.IsNullOrEmpty(base.Message))
                {
                    return "Errore nell'invocazione del servizio";
                }
                else
                {
                    return "Errore nell'invocazione del servizio - " + base.Message;
                }
            }
        }
    }
}
