/*
 * Exception whose parameterless constructor supplies a fixed default message, passing through the
 * message-only constructor to the base constructor with a null inner exception.
 */
namespace valvivex.Addons.Certificates.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CertificatoNonTrovatoException : Exception
    {
        public CertificatoNonTrovatoException() : this("Il certificato richiesto non è disponibile")
        {
        }

        protected CertificatoNonTrovatoException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// Public, unlike the message-only constructor, so callers can wrap an underlying cause
        /// with their own message.
        /// </summary>
        public CertificatoNonTrovatoException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CertificatoNonTrovatoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
