/*
 * Names four selectable digest algorithms, from SHA-1 up to SHA-512.
 */
namespace valvivex.Pdf.Utils.Model
{
    public enum HashAlgorithm
    {
        SHA1, SHA256, SHA384, SHA512
    }
}
