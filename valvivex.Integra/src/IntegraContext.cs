namespace valvivex.Integra
{
    /// <summary>
    /// The application context of the running host, set once at start-up.
    /// </summary>
    public class IntegraContext
    {
        private static readonly IntegraContext current = new IntegraContext();

        public static IntegraContext Current
        {
            get { return current; }
        }

        public string ProjectName { get; set; }

        public string ProjectDisplayName { get; set; }

        public string ProjectIdentifier { get; set; }

        public string TipoApplicazione { get; set; }
    }
}
