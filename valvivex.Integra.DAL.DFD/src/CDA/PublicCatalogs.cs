namespace valvivex.CDA.Reader.PublicCatalogs
{
    /// <summary>
    /// Dati letti dall'intestazione del documento CDA
    /// </summary>
    public enum DocumentHeaderFields { Patient_CF, Document_Id, Document_EffectiveTime }

    /// <summary>
    /// Numeri di ricetta, per OID dell'id in inFulfillmentOf/order
    /// </summary>
    public enum OID { NumeroRicettaElettronico, NumeroRicettaSSN }

    /// <summary>
    /// Dati letti da un esame o da un analita
    /// </summary>
    public enum ExaminationFields { Description, Code, Result, UnitOfMeasure, AbnormalFlag, LowValueObservationRange, HighValueObservationRange }
}

namespace valvivex.CDA.Data
{
    using Catalogs = global::valvivex.CDA.Reader.PublicCatalogs;

    /// <summary>
    /// I cataloghi visti da valvivex.CDA.Data: gli stessi valori enum
    /// </summary>
    public static class PublicCatalogs
    {
        public static class DocumentHeaderFields
        {
            public const Catalogs.DocumentHeaderFields Patient_CF = Catalogs.DocumentHeaderFields.Patient_CF;
            public const Catalogs.DocumentHeaderFields Document_Id = Catalogs.DocumentHeaderFields.Document_Id;
            public const Catalogs.DocumentHeaderFields Document_EffectiveTime = Catalogs.DocumentHeaderFields.Document_EffectiveTime;
        }

        public static class OID
        {
            public const Catalogs.OID NumeroRicettaElettronico = Catalogs.OID.NumeroRicettaElettronico;
            public const Catalogs.OID NumeroRicettaSSN = Catalogs.OID.NumeroRicettaSSN;
        }

        public static class ExaminationFields
        {
            public const Catalogs.ExaminationFields Description = Catalogs.ExaminationFields.Description;
            public const Catalogs.ExaminationFields Code = Catalogs.ExaminationFields.Code;
            public const Catalogs.ExaminationFields Result = Catalogs.ExaminationFields.Result;
            public const Catalogs.ExaminationFields UnitOfMeasure = Catalogs.ExaminationFields.UnitOfMeasure;
            public const Catalogs.ExaminationFields AbnormalFlag = Catalogs.ExaminationFields.AbnormalFlag;
        }
    }
}
