/*
 * Declares a view model contract with a message, a web browser navigation source and a Show taking
 * AutoLogin.
 */
namespace valvivex.CareMap.Presentation.ViewModels {
    using valvivex.AIS.Windows.Controls.ViewModels;
    using valvivex.AIS.Windows.Controls.Behaviors;

    public interface ICareMapViewModel {

        MessageViewModel Message { get; set; }

        INavigationWebBrowser NavigationSource { get; set; }

        void Show( AutoLogin autoLogin );
    }
}
