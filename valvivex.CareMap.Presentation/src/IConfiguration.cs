namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Interfaccia per la gestione delle configurazioni 
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>
        /// Recupera la configurazione immagazzinata nel supporto dati setup
        /// </summary>
        /// <param name="key">indica la chiave di ricerca della configurazione</param>
        string Get(string key);

        /// <summary>
        /// Recupera la configurazione idonea alla funziona specificata nel supporto dati setup
        /// </summary>
        /// <typeparam name="T">indica il tipo della configurazione da ritornare</typeparam>
        /// <param name="key">indica la chiave di ricerca della configurazione</param>
        T Get<T>(string key);

        /// <summary>
        /// Registra la configurazione specificata nel supporto dati setup
        /// </summary>
        /// <param name="configuration">indica il nome della configurazione da registrare</param>
        string Set(string configuration);
    }
}
