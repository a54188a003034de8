/*
 * Gives the SIST integration project a fixed name, display name and identifier, each exposed as a
 * read-only property that returns a constant string.
 */
namespace valvivex.IntegraSIST.Properties
{
    /// <summary>
    /// The project's identity, copied into IntegraContext at start-up.
    /// </summary>
    internal static class Resources
    {
        internal static string ProjectName
        {
            get { return "IntegraSIST"; }
        }

        internal static string ProjectDisplayName
        {
            get { return "Integrazione SIST"; }
        }

        internal static string ProjectIdentifier
        {
            get { return "cba11a49-e369-4248-8f53-2f16e3974562"; }
        }
    }
}
