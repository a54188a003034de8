using System;

namespace valvivex.Addons.Certificates.Loggers
{
    /// <summary>
    /// Classe che descrive il comportamento astratto di log di info ed errori.
    /// </summary>
    public interface IEventLogger
    {
        void Error(Exception ex);

        void Info(string message);
    }
}
