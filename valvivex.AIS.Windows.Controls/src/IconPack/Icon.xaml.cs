/*
 * Draws a vector icon in a WPF control by looking up the path markup for its Kind in a shared
 * table and parsing it into the Geometry shown by IconPath. Changing Kind or applying the template
 * redoes that lookup, and changing Color sets the path's fill. The table is built on first use and
 * shared by all instances.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace valvivex.AIS.Windows.Controls.IconPack
{
	/// <summary>
	///     Interaction logic for Icon.xaml
	/// </summary>
	public partial class Icon : UserControl
	{
		/// <summary>
		/// Lazy defers building the table until an icon first needs data, and in its default mode
		/// builds it only once even under concurrent access.
		/// </summary>
		private static readonly Lazy<System.Collections.Generic.IDictionary<PackIconKind, string>> _dataIndex =
			new Lazy<System.Collections.Generic.IDictionary<PackIconKind, string>>(PackIconDataFactory.Create);

		public static readonly DependencyProperty KindProperty =
			DependencyProperty.Register("Kind", typeof (PackIconKind), typeof (Icon),
				new PropertyMetadata(PackIconKind.AbjadArabic, KindPropertyChangedCallback));

		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color",
			typeof (SolidColorBrush), typeof (Icon), new PropertyMetadata(new SolidColorBrush(Colors.White), ColorChanged));

		public Icon()
		{
			InitializeComponent();
		}

		public PackIconKind Kind
		{
			get { return (PackIconKind) GetValue(KindProperty); }
			set { SetValue(KindProperty, value); }
		}

		private static void KindPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Icon) d).UpdateData();
		}

		private void UpdateData()
		{
			string pathData = null;
			_dataIndex.Value?.TryGetValue(Kind, out pathData);

			var converter = new System.Windows.Media.GeometryConverter();
			var pathGeometry = converter.ConvertFromString(pathData);

			IconPath.Data = (Geometry) pathGeometry;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The Kind callback only fires on a change, so an icon left at the default AbjadArabic
			// gets its geometry here.
			UpdateData();
		}

		public SolidColorBrush Color
		{
			get { return (SolidColorBrush) GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		private static void ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Icon) d).UpdateColor();
		}

		private void UpdateColor()
		{
			IconPath.Fill = Color;
		}
	}
}
