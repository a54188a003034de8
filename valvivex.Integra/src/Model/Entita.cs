/*
 * Pairs each code with the CodeSystemName it belongs to, in the immutable ID used throughout the
 * model. DisplayName stays null unless given, as Comune gives it the municipality name.
 */
namespace valvivex.Integra.Model.Entita
{
    public enum CodeSystemName
    {
        MEFCF,
        STP,
        TESSERATEAM,
        ANAGRAFICAPAZIENTISSN,
        CODICEINTERNOAPPLICATIVOCC,
        LIFEPATIENTUID,
        NUMEROREGIONALEMEDICO,
        ISTATCOMUNI,
        ISTATCITTADINANZA,
        CATALOGOREGIONALEESENZIONI
    }

    /// <summary>
    /// A code within a code system, with an optional display name.
    /// </summary>
    public class ID
    {
        public ID(string code, CodeSystemName codeSystem, string displayName = null)
        {
            Code = code;
            CodeSystem = codeSystem;
            DisplayName = displayName;
        }

        public string Code { get; }

        public CodeSystemName CodeSystem { get; }

        public string DisplayName { get; }
    }
}
