/*
 * Names two database modes with explicit int values, so the numbers stay fixed even if members are
 * reordered.
 */
namespace valvivex.Integra.Data
{
    public enum DbMode : int
    {
        Compact35 = 0,
        SqlServer = 1,
    }
}
