/*
 * Holds a navigation source and a status message for a dialog. Construction begins a waiting
 * message with the text "Autenticazione in corso" before any navigation source is set.
 */
using valvivex.AIS.Windows.Controls.Behaviors;
using valvivex.AIS.Windows.Controls.ViewModels;

namespace valvivex.CareMap.Presentation.ViewModels
{
    public class HealthPlatformViewModel : DialogBaseViewModel
    {
        public HealthPlatformViewModel()
        {
            this.Message = new MessageViewModel();
            this.Message.Waiting("Autenticazione in corso").Begin();
        }       
        public INavigationWebBrowser NavigationSource
        {
            get { return GetValue<INavigationWebBrowser>(); }
            set { SetValue<INavigationWebBrowser>(value); }
        }

        public MessageViewModel Message
        {
            get { return GetValue<MessageViewModel>(); }
            set { SetValue<MessageViewModel>(value); }
        }
    }
}
