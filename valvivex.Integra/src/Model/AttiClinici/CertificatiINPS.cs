/*
 * Declares the CertificatoINPS model class, which has no members.
 */
namespace valvivex.Integra.Model.AttiClinici.CertificatiINPS
{
    public class CertificatoINPS { }
}
