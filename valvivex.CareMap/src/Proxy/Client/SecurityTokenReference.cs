namespace valvivex.CareMap.Proxy.Client
{
    using System.Security.Cryptography.Xml;
    using System.Xml;

    /// <summary>
    /// Represents SecurityTokenReference.
    /// </summary>
    public class SecurityTokenReference : KeyInfoClause
    {
        /// <summary>
        /// Gets or sets the reference.
        /// </summary>
        /// <value>The reference.</value>
        public string Reference { get; internal set; }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public string ValueType { get; internal set; }

        /// <summary>
        /// Gets the xml.
        /// </summary>
        /// <returns>The xml element.</returns>
        public override XmlElement GetXml()
        {
            // Signed output that serialises this clause through KeyInfo gets a
            // NotSupportedException; only the Reference and ValueType values are usable.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Loads the xml.
        /// </summary>
        /// <param name="element">The input element.</param>
        public override void LoadXml(XmlElement element)
        {
            // Parsing is not provided either, so the clause cannot be rebuilt from an existing
            // KeyInfo element.
            throw new System.NotSupportedException();
        }
    }
}
