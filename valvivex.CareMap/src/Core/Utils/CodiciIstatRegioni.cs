namespace valvivex.CareMap.Core.Utils
{
    public class CodiciIstatRegioni
    {
        public const string PIEMONTE = "01";
        public const string VALLE_DAOSTA = "02";
        public const string LOMBARDIA = "03";
        public const string TRENTINO = "04";
        public const string VENETO = "05";
        public const string FRIULI = "06";
        public const string LIGURIA = "07";
        public const string EMILIA_ROMAGNA = "08";
        public const string TOSCANA = "09";
        public const string UMBRIA = "10";
        public const string MARCHE = "11";
        public const string LAZIO = "12";
        public const string ABRUZZI = "13";
        public const string MOLISE = "14";
        public const string CAMPANIA = "15";
        public const string PUGLIA = "16";
        public const string BASILICATA = "17";
        public const string CALABRIA = "18";
        public const string SICILIA = "19";
        public const string SARDEGNA = "20";
    }
}
