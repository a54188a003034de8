namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Definisce il layer di accesso ai dati per l'entity Credenziali
    /// </summary>
    public interface ICredentialsDataAccess : ILayerDataAccess
    {
        /// <summary>
        /// Salva a database
        /// </summary>
        /// <param name="credential"> oggetto da salvare </param>
        void Save(Credentials credential);

        /// <summary>
        /// Restituisce l'oggetto specificato
        /// </summary>
        /// <param name="codiceFiscale"> identificativo del record ricercato</param>
        /// <returns> istanza dell'oggetto richiesto </returns>
        Credentials Get(string codiceFiscale);
    }
}
