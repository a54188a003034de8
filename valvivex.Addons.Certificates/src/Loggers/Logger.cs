namespace valvivex.Addons.Certificates.Loggers
{
    /// <summary>
    /// Il relatore responsabile della registrazione di messaggi e le informazioni di eccezioni
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Created once when the type is first used, from the last IEventLogger implementation
        /// found.
        /// </summary>
        internal static readonly IEventLogger Current = ObjectFactory
            .Create<IEventLogger>();
    }
}
