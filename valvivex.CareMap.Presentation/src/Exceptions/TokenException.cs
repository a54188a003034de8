/*
 * Represents a failed authentication, holding a numeric code and a message that always starts with
 * the fixed text "Autenticazione fallita".
 */
using System;

namespace valvivex.CareMap.Presentation.Exceptions
{
    public class TokenException : BaseException
    {
        /// <summary>
        /// The code this error was created with; 0 when it wraps another exception.
        /// </summary>
        public int InternalErrorCode { get; private set; }

        public TokenException(string message, int internalErrorCode) : base(message)
        {
            InternalErrorCode = internalErrorCode;
       
        }

        /// <summary>
        /// A message given without a code gets the code -9.
        /// </summary>
        public TokenException(string message) : this(message, -9)
        {

        }

        public TokenException(Exception ex) : base(ex)
        {
            
        }

        /// <summary>
        /// For example, a base message "denied" reads "Autenticazione fallita - denied". A null or
        /// empty base message yields the prefix alone.
        /// </summary>
        public override string Message
        {
            get
            {
                if (string.IsNullOrEmpty(base.Message))
                {
                    return "Autenticazione fallita";
                }
                else
                {
                    return "Autenticazione fallita - " + base.Message;
                }
            }
        }
    }
}
