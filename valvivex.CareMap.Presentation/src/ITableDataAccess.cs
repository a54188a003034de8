namespace valvivex.CareMap.Presentation {
    /// <summary> definisce una classe di accesso ai dati per singola tabella. </summary>
    public interface ITableDataAccess {
        string TableName { get; set; }
    }
}
