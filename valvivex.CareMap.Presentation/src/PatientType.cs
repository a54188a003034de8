namespace valvivex.CareMap.Presentation
{
    /// <summary> enumerazione delle tipologie di paziente </summary>
    public enum PatientType
    {
        CRONICO = 0,
        TELEMONITORAGGIO = 1,
        PEDIATRICO = 2,
        GENERICO = 3,
    }
}
