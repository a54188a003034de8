using valvivex.Integra.Common;

namespace valvivex.Integra.DAL
{
    /// <summary>
    /// The DAL's name for the Integra logger: DalIntegraLogger.Current is IntegraLogger.Current.
    /// </summary>
    public class DalIntegraLogger : IntegraLogger { }
}
