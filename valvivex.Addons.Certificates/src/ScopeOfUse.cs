namespace valvivex.Addons.Certificates
{
    public enum ScopeOfUse
    {
        /// <summary>
        /// Restituisce certificati con scope di utilizzo pari a cifratura asimmetrica.
        /// </summary>
        Encryption,
        /// <summary>
        /// Restituisce certificati con scope di utilizzo pari a Client Authentication definito per Web Client.
        /// </summary>
        MutualAuthentication
    }
}
