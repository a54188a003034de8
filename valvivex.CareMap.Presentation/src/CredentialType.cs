namespace valvivex.CareMap.Presentation
{
    /// <summary>
    /// Indica il tipo di credenziali da salvare
    /// </summary>
    public enum CredentialType
    {
        /// <summary>
        /// indica le credenziali di accesso al portale
        /// </summary>
        PortalCredential,
    }
}
