using System;
using System.Windows;
using System.Windows.Controls;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    /// <summary>
    /// Navigates a WebBrowser to the Url of the bound INavigationWebBrowser. A new object is
    /// needed for each navigation, even to the same address.
    /// </summary>
    public class WebBrowserNavigationSourceBehavior
    {
        public static readonly DependencyProperty NavigationSourceProperty = DependencyProperty.RegisterAttached("NavigationSource", typeof(INavigationWebBrowser), typeof(WebBrowserNavigationSourceBehavior), new PropertyMetadata(null, NavigationSourcePropertyChanged));

        public static INavigationWebBrowser GetNavigationSource(DependencyObject obj)
        {
            return (INavigationWebBrowser)obj.GetValue(NavigationSourceProperty);
        }

        public static void SetNavigationSource(DependencyObject obj, INavigationWebBrowser value)
        {
            obj.SetValue(NavigationSourceProperty, value);
        }

        private static void NavigationSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string url = (e.NewValue as INavigationWebBrowser)?.Url;
            if (d is WebBrowser webBrowser && !string.IsNullOrEmpty(url))
                webBrowser.Navigate(new Uri(url));
        }
    }
}
