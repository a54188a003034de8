using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace valvivex.CareMap.Presentation.Exceptions
{
    /// <summary>
    /// Classe di base per le Eccezioni personalizzate
    /// </summary>
    public class BaseException : Exception
    {
        /// <summary>
        /// Kept only so its message can be prepended to StackTrace.
        /// </summary>
        private Exception InternalException { get; set; }

        /// <summary>
        /// Costruttore per classi Eccezzione senza eccezioni interne ma solo messaggio personalizzato
        /// </summary>
        /// <param name="message"></param>
        public BaseException(string message) : base(message)
        {
        }
        /// <summary>
        /// Costruttore per le Eccezioni che incapsulano eccezioni esterne all'applicazione e lanciate dalla libreria
        /// </summary>
        /// <param name="ex">Eccezione esterna</param>
        public BaseException(Exception ex) : base(ex.Message, ex.InnerException)
        {
            this.InternalException = ex;
        }

        /// <summary>
        /// Stack Trace di tutte le eccezioni incapsulate. 
        /// </summary>
        public override string StackTrace
        {
            // Wrapped message followed by this exception's own trace, with no separator.
            get
            {
                var result = "";

                if (!string.IsNullOrEmpty(InternalException?.Message))
                {
                    result += InternalException.Message;
                }
                if (!string.IsNullOrEmpty(base.StackTrace))
                {
                    result += base.StackTrace;
                }

                return result;
            }
        }

        /// <summary>
        /// Nuova instanza di eccezione sulla base di risposta HttpResponseMessage
        /// </summary>
        /// <typeparam name="T">Classe di personalizzata di eccezione ereditata da BaseException</typeparam>
        /// <param name="response">Risposta HttpResponseMessage</param>
        /// <returns></returns>
        public static async Task<T> CreateException<T>(HttpResponseMessage response) where T : BaseException
        {
            // Default text is status and reason, e.g. "NotFound - Not Found".
            var errorMessage = string.Format("{0} - {1}", response.StatusCode, response.ReasonPhrase);
            Exception exception = null;
            try
            {
                var responseJson = await response?.Content?.ReadAsStringAsync();
                if (!string.IsNullOrEmpty(responseJson))
                {
                    // A non-empty response body replaces that text entirely.
                    errorMessage = responseJson;
                }
            }
            catch (Exception e)
            {
                exception = e;
            }

            // The read failure, if any, is kept as the cause.
            exception = new Exception(errorMessage, exception);

            // T needs a public constructor taking an Exception. With RestException this gives
            // "Errore nell'invocazione del servizio - NotFound - Not Found".
            return (T)Activator.CreateInstance(typeof(T), new object[] { exception });
        }
    }
}
