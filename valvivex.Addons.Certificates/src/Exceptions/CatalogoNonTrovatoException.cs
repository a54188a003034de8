/*
 * Exception with a fixed default message, whose constructors chain down to the base Exception
 * constructor with a message and a null inner exception unless one is given.
 */
namespace valvivex.Addons.Certificates.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CatalogoNonTrovatoException : Exception
    {
        public CatalogoNonTrovatoException() : this("Il catalogo richiesto non è disponibile")
        {
        }

        /// <summary>
        /// Protected, so only derived types can pass their own message; the inner exception stays
        /// null.
        /// </summary>
        protected CatalogoNonTrovatoException(string message)
            : this(message, null)
        {
        }

        protected CatalogoNonTrovatoException(string message, Exception inner) : base(message, inner)
        {
        }

        protected CatalogoNonTrovatoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
