namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Raggruppamento logico di contesti
    /// </summary>
    public enum BoundedContext
    {
        /// <summary>
        /// Nessuna informazione
        /// </summary>
        Generic,

        /// <summary>
        /// Prestazioni e Tariffe
        /// </summary>
        PTe,

        /// <summary>
        /// Cartella sanitaria e Dema di IV Fascia
        /// </summary>
        Dema,

        /// <summary>
        /// Vaccinazioni
        /// </summary>
        Vaccinazioni,

        /// <summary>
        /// Fascicolo Sanitario
        /// </summary>
        FascicoloSanitario,
        
        /// <summary>
        /// SAML 2.0
        /// </summary>
        SAML,

        /// <summary>
        /// Dema di Fascia C
        /// </summary>
        DemaFasciaC,
        /// <summary>
        /// X1V1 - Piemonte
        /// </summary>
        X1V1,

        FirmaDocumentiFascicolo
    }
}
