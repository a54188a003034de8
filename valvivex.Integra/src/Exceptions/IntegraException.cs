using System;
using System.Resources;

namespace valvivex.Integra.Exceptions
{
    /// <summary>
    /// An error with a code from any enum. The message is the text kept under the code's name in the
    /// ExceptionMessages resources of the enum's namespace and assembly (the code name when there is
    /// none), with {0}/$1 placeholders filled from the parameters; parameters no placeholder takes are
    /// appended in brackets.
    /// </summary>
    public class IntegraException : Exception
    {
        public IntegraException(Enum code, params string[] paramsDescr)
            : this(null, code, paramsDescr)
        {
        }

        public IntegraException(Exception innerException, Enum code, params string[] paramsDescr)
            : base(BuildMessage(code, paramsDescr), innerException)
        {
            Code = code;
            Parameters = paramsDescr;
        }

        public Enum Code { get; }

        public string[] Parameters { get; }

        private static string BuildMessage(Enum code, string[] parameters)
        {
            string text = null;
            try
            {
                Type type = code.GetType();
                text = new ResourceManager(type.Namespace + ".ExceptionMessages", type.Assembly).GetString(code.ToString());
            }
            catch (MissingManifestResourceException)
            {
            }

            if (text == null)
            {
                text = code.ToString();
            }

            if (parameters == null)
            {
                return text;
            }

            string unused = "";
            for (int i = parameters.Length - 1; i >= 0; i--)
            {
                string filled = text.Replace("{" + i + "}", parameters[i]).Replace("$" + (i + 1), parameters[i]);
                if (filled == text)
                {
                    unused = (unused.Length > 0 ? parameters[i] + "; " + unused : parameters[i]);
                }

                text = filled;
            }

            return unused.Length > 0 ? text + " (" + unused + ")" : text;
        }
    }
}
