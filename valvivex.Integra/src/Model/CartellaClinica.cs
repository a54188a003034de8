/*
 * Declares Statistica with an empty nested TipoIndicatore enum and nothing else.
 */
namespace valvivex.Integra.Model.CartellaClinica
{
    public class Statistica
    {
        public enum TipoIndicatore { }
    }
}
