namespace valvivex.SignatureUtilities.CAdES
{
    public interface ICadesSigner : ICades<ICadesSigner>
    {
        /// <summary>
        /// Añade los atributos firmados, con el certificado de firma en SHA1 y SHA256
        /// </summary>
        /// <returns></returns>
        ICadesSigner WithAttributes();
        /// <summary>
        /// Añade los atributos firmados
        /// </summary>
        /// <param name="OnlyV2Digest"> TRUE= solo incluye el certificado de firma V2 (SHA256), false= incluye también el certificado de firma en SHA1</param>
        /// <returns></returns>
        ICadesSigner WithAttributes(bool OnlyV2Digest);
        /// <summary>
        /// Genera la firma del documento
        /// </summary>
        /// <returns></returns>
        byte[] Compute();
    }
}
