/*
 * CareMapException with the fixed code CERTIFICATE_NOT_SELECTED and a fixed message.
 */
namespace valvivex.CareMap.Core.Exceptions
{
	public class SelectCertificateException : CareMapException
	{
		public SelectCertificateException()
			: base(CodeException.CERTIFICATE_NOT_SELECTED, "Certificato non selezionato")
		{
		}
	}
}
