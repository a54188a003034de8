namespace valvivex.CareMap.Core.Utils
{
  public class QueryStringName
  {
    public const string XML = "xml";
    public const string REQUEST_ID = "requestId";
    public const string IS_DOWNLOAD = "isDownload";
    public const string REGION = "region";
    public const string SYSTEM = "system";
    public const string OPERATOR_ID = "operatorId";
    public const string SIGLA_ASL = "siglaAsl";
  }
}
