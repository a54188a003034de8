namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Formati di rappresentazioni di certificati.
    /// </summary>
    public enum CertificateFormat
    {
        /// <summary>
        /// Formato di certificato non definito/supportato.
        /// </summary>
        Unknown,
        /// <summary>
        /// PFX (Personal Information Exchange)
        /// </summary>
        Pfx,
        /// <summary>
        /// DER (Distinguished Encoding Rules)
        /// </summary>
        Der,
        /// <summary>
        /// PEM (Privacy-Enhanced Mail)
        /// </summary>
        Pem,
        /// <summary>
        /// P12 ( obsoleto)
        /// </summary>
        p12
    }
}
