/*
 * A three-way state: signed, not signed, or signed but not valid.
 */
namespace valvivex.Pdf.Utils.Model
{
    public enum SignatureState
    {
        Signed, NotSigned, NotValid
    }
}
