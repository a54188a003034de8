using Material.Icons;
using System;
using System.Collections.Generic;

namespace valvivex.AIS.Windows.Controls.IconPack
{
    /// <summary>
    /// The icons in use; each name is a Material Design icon name.
    /// </summary>
    public enum PackIconKind
    {
        AbjadArabic,
    }

    /// <summary>
    /// SVG path data of each PackIconKind, taken from the Material.Icons package.
    /// </summary>
    public static class PackIconDataFactory
    {
        public static IDictionary<PackIconKind, string> Create()
        {
            var data = new Dictionary<PackIconKind, string>();
            foreach (PackIconKind kind in Enum.GetValues(typeof(PackIconKind)))
            {
                data[kind] = MaterialIconDataProvider.GetData((MaterialIconKind)Enum.Parse(typeof(MaterialIconKind), kind.ToString()));
            }
            return data;
        }
    }
}
