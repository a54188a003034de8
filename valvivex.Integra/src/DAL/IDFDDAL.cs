/*
 * An IDAL that adds no members of its own, named for DFD.
 */
namespace valvivex.Integra.DAL
{
    public interface IDFDDAL : IDAL { }
}
