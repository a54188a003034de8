/*
 * CDAItems keeps string values keyed by catalog enum and stores only non-null ones, so an absent
 * element leaves no key. GetByKey always returns a CDAItem whose Value is never null. Utils
 * forwards to valvivex.Integra.DAL.DFD.Utils, and Extensions turns HL7 timestamps into DateTime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace valvivex.CDA.Reader
{
    public class CDAItem
    {
        public CDAItem(string value)
        {
            Value = value ?? "";
        }

        public string Value { get; }
    }

    /// <summary>
    /// Valori letti da una parte del documento CDA, per chiave di catalogo. La chiave e' presente solo se il
    /// documento contiene l'elemento o l'attributo.
    /// </summary>
    public class CDAItems
    {
        /// <summary>
        /// Boxed enum keys compare by type as well as value, so members of different catalogs
        /// sharing a number stay separate.
        /// </summary>
        private readonly Dictionary<Enum, string> items = new Dictionary<Enum, string>();

        internal void Add(Enum key, string value)
        {
            // A repeated key overwrites the earlier value; a null never does.
            if (value != null)
                items[key] = value;
        }

        public CDAItem GetByKey(Enum key, string defaultValue = "")
        {
            string value;
            return new CDAItem(items.TryGetValue(key, out value) ? value : defaultValue);
        }
    }

    public static class Utils
    {
        public static string getRangeString(CDAItems items)
        {
            return global::valvivex.Integra.DAL.DFD.Utils.getRangeString(items);
        }

        public static string getAbnormalFlag(CDAItems items, string valoreEsito)
        {
            return global::valvivex.Integra.DAL.DFD.Utils.getAbnormalFlag(items, valoreEsito);
        }
    }

    public static class Extensions
    {
        private static readonly Regex Ts = new Regex(@"^(\d{8}(?:\d{4}(?:\d{2})?)?)(?:\.\d+)?([+-]\d{4})?$");

        /// <summary>
        /// Interpreta un timestamp HL7 yyyyMMdd[HHmm[ss[.f]]][+-hhmm]; con il fuso la data e' riportata all'ora locale
        /// </summary>
        public static bool TryToLocalDateTime(string s, out DateTime d)
        {
            d = DateTime.MinValue;
            Match m = Ts.Match(s ?? "");
            // The captured digits are padded with zeros to 14, so 8 digits mean midnight and 12
            // mean seconds 00. Any fraction is discarded, and an impossible date such as month 13
            // returns false.
            if (!m.Success || !DateTime.TryParseExact(m.Groups[1].Value.PadRight(14, '0'), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return false;

            if (m.Groups[2].Success)
            {
                string o = m.Groups[2].Value;
                TimeSpan offset = new TimeSpan(int.Parse(o.Substring(1, 2)), int.Parse(o.Substring(3, 2)), 0);
                // An offset "+0130" becomes 1h30m and a leading minus negates it. Without an
                // offset, d keeps the parsed value with Unspecified kind and is not converted.
                d = new DateTimeOffset(d, o[0] == '-' ? offset.Negate() : offset).LocalDateTime;
            }
            return true;
        }
    }
}
