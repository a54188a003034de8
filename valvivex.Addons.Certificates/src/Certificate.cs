/*
 * One entry of the certificate configuration catalog: the keys Configurations matches on, plus the
 * resource Name and the Password used to open it.
 */
namespace valvivex.Addons.Certificates
{
    public class Certificate
    {
        public ScopeOfUse Scope { get; set; }
        public Subsystem Subsystem { get; set; }
        public BoundedContext Context { get; set; }
        public CertificateFormat Format { get; set; }
        public EnvironmentType Environment { get; set; }
        public SoftwareType Software { get; set; }
        public bool IsLegacy { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
