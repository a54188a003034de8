/*
 * Two unit-of-work database kinds with implicit values, Locale as 0 and Integrazione as 1.
 */
namespace valvivex.Integra.Data
{
    public enum UnitOfWorkDBType : int { Locale, Integrazione }
}
