using valvivex.Integra.Model.Liste;

namespace valvivex.Integra.Model.AttiClinici
{
    public abstract class AttoClinico
    {
        /// <summary>
        /// A collection holding this act when it carries data, else an empty one.
        /// </summary>
        public AttoClinicoCollection CreateAttoClinico()
        {
            AttoClinicoCollection atti = new AttoClinicoCollection();
            if (HasData)
            {
                atti.Add(this);
            }

            return atti;
        }

        protected abstract bool HasData { get; }
    }

    public class Accesso { }
}
