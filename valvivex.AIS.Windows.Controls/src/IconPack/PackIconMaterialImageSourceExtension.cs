/*
 * Markup extension that turns a PackIconKind into an image: each ProvideValue call looks up the
 * kind's SVG path in a shared table, parses it into a Geometry and wraps it in a new DrawingImage
 * filled with Brush.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace valvivex.AIS.Windows.Controls.IconPack
{
    /// <summary>
    /// Gives the icon of Kind as a DrawingImage filled with Brush, e.g.
    /// Icon="{ip:PackIconMaterialImageSource Kind=AbjadArabic, Brush=White}".
    /// </summary>
    public class PackIconMaterialImageSourceExtension : MarkupExtension
    {
        /// <summary>
        /// Lazy builds the table once, on first use, and its default mode makes that build
        /// thread-safe.
        /// </summary>
        private static readonly Lazy<IDictionary<PackIconKind, string>> dataIndex = new Lazy<IDictionary<PackIconKind, string>>(PackIconDataFactory.Create);

        public PackIconMaterialImageSourceExtension()
        {
        }

        /// <summary>
        /// Lets XAML give the kind positionally, as {ip:PackIconMaterialImageSource AbjadArabic}.
        /// </summary>
        public PackIconMaterialImageSourceExtension(PackIconKind kind)
        {
            Kind = kind;
        }

        public PackIconKind Kind { get; set; }

        public Brush Brush { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Brush leaves the geometry unfilled and, with no pen, nothing is drawn.
            return new DrawingImage(new GeometryDrawing(Brush, null, Geometry.Parse(dataIndex.Value[Kind])));
        }
    }
}
