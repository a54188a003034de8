/*
 * Declares the Prescrizione model class, which has no members here.
 */
namespace valvivex.Integra.Model.AttiClinici.Prescrizione
{
    public class Prescrizione { }
}
