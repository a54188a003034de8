namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Segnaposto dei layer di accesso ai dati
    /// </summary>
    public interface ILayerDataAccess
    {
    }

    /// <summary>
    /// Credenziali di accesso al servizio di un operatore, identificato dal codice fiscale
    /// </summary>
    public class Credentials
    {
        public Credentials(string codiceFiscale)
        {
            CodiceFiscale = codiceFiscale;
        }

        public string CodiceFiscale { get; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
