using valvivex.CareMap.Presentation;

namespace valvivex.WebPortal
{
    /// <summary>
    /// Restituisce il layer di accesso ai dati richiesto. I dati stanno su disco, quindi ogni
    /// chiamata puo' restituire una nuova istanza.
    /// </summary>
    public static class DataAccessHandler
    {
        public static T GetLayer<T>() where T : ILayerDataAccess, new()
        {
            return new T();
        }
    }
}
