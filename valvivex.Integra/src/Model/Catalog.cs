/*
 * Declares the Catalog model class, which has no members.
 */
namespace valvivex.Integra.Model.Catalog
{
    public class Catalog { }
}
