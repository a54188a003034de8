namespace valvivex.AIS.Windows.Controls.Behaviors
{
    /// <summary>
    /// The address a WebBrowser is sent to through WebBrowserNavigationSourceBehavior.
    /// </summary>
    public interface INavigationWebBrowser
    {
        string Url { get; }
    }

    public class NavigationWebBrowser : INavigationWebBrowser
    {
        public string Url { get; set; }
    }
}
