namespace valvivex.CareMap.Core.Utils
{
	public class Const
	{
		public const string NOME_APPLICATIVO = "CARE MAP";
		public const string CODICE_APPLICATIVO = "<APPLICATION_CODE>";
		public const string VERSIONE_APPLICATIVO = "1.0";
	}
}
