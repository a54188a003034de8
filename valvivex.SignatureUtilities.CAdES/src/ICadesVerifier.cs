namespace valvivex.SignatureUtilities.CAdES
{
    public interface ICadesVerifier : ICades<ICadesVerifier>
    {
        /// <summary>
        /// Valida si el documento es válido o no lo es
        /// </summary>
        /// <returns></returns>
        bool IsValid();
        byte[] Content();
    }
}
