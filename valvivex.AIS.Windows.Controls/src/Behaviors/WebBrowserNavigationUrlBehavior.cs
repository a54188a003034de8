/*
 * Navigates a WPF WebBrowser to the address held in an attached string property whenever that
 * value changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    public class WebBrowserNavigationUrlBehavior
    {
        #region Address
        /// <summary>
        /// The default is an empty string, so the callback runs only once a different value is set.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.RegisterAttached("Address", typeof(string), typeof(WebBrowserNavigationUrlBehavior), new PropertyMetadata(string.Empty, AddressPropertyChanged));

        public static string GetAddress(DependencyObject obj)
        {
            return (string)obj.GetValue(AddressProperty);
        }

        public static void SetAddress(DependencyObject obj, string value)
        {
            obj.SetValue(AddressProperty, value);
        }
        #endregion

        public static void AddressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser webBrowser = d as WebBrowser;
            if (webBrowser == null)
                return;

            // Null or empty values leave the current page in place. Any other string must be an
            // absolute URI, since the Uri constructor throws on relative or malformed text.
            if (e.NewValue == null)
                return;

            string url = e.NewValue as string;
            if (url != null && !string.IsNullOrEmpty(url))
                webBrowser.Navigate(new Uri(url));
        }
    }
}
