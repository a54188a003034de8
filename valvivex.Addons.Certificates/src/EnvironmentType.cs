/*
 * Two-value enum: Production is the default value zero and Staging is one.
 */
namespace valvivex.Addons.Certificates
{
    public enum EnvironmentType
    {
        Production,
        Staging
    }
}
