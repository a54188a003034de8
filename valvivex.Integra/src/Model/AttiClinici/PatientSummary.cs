/*
 * Defines clinical acts whose HasData decides whether AttoClinico.CreateAttoClinico puts them into
 * the returned collection. A StatoPaziente counts only when CapacitaMotoria is set, and an
 * AnamnesiFamiliare only when Narrativa is not empty. CapacitaMotoria is an immutable code and
 * description pair.
 */
namespace valvivex.Integra.Model.AttiClinici.PatientSummary
{
    public class StatoPaziente : AttoClinico
    {
        public CapacitaMotoria CapacitaMotoria { get; set; }

        protected override bool HasData
        {
            get { return CapacitaMotoria != null; }
        }
    }

    public class AnamnesiFamiliare : AttoClinico
    {
        public string Narrativa { get; set; }

        protected override bool HasData
        {
            get { return !string.IsNullOrEmpty(Narrativa); }
        }
    }

    public class CapacitaMotoria
    {
        public CapacitaMotoria(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; }

        public string Description { get; }
    }

    public class MonitoraggioFilter { }
}
