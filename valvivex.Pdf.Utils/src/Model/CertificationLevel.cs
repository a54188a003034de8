namespace valvivex.Pdf.Utils.Model
{
    /// <summary>
    /// Values 1 to 3 are explicit, and NotCertified is 0, so an unset field reads as NotCertified.
    /// </summary>
    public enum CertificationLevel
    {
        NotCertified = 0,

        /// <summary>
        /// Certified with no changes allowed
        /// </summary>
        CertifiedNoChangesAllowed = 1,
        /// <summary>
        /// Certified with form filling
        /// </summary>
        CertifiedFormFilling = 2,
        /// <summary>
        /// Certified with form filling and annotation
        /// </summary>
        CertifiedFormFillingAndAnnotation = 3,
    }
}
