/*
 * Declares two empty model classes that carry no members or behaviour.
 */
namespace valvivex.Integra.Model.Diabete
{
    public class OsservazioneDiabetica { }

    public class PazienteDiabetico { }
}
