// Stand-in for WPF's PresentationCore, which Mono lacks: only System.Windows.RoutedEventArgs, the argument
// type of BaseHost.notifyIcon_TrayLeftMouseDown. Referenced only when building off Windows.
namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }
}
