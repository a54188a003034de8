/*
 * Enumerates software types, with Unknown first so that it is the zero default value.
 */
namespace valvivex.Addons.Certificates
{
    /// <summary>
    /// Tipologia di software
    /// </summary>
    public enum SoftwareType
    {
        Unknown,
        FPF,
        DFD,
        Profim,
        Infantia,
        Phronesis,
        Venere,
        CCBasic
    }
}
