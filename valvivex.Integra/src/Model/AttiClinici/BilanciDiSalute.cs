/*
 * Declares two classes and an enum, all without members.
 */
namespace valvivex.Integra.Model.AttiClinici.BilanciDiSalute
{
    public class BilancioDiSalute { }

    public class SchedaDiSorveglianza { }

    public enum TipoCategoriaBilancioDiSalute { }
}
