using System.Windows;
using valvivex.CareMap.Presentation.ViewModels;

namespace valvivex.CareMap.Presentation.Views
{
    /// <summary>
    /// Interaction logic for CredentialsView.xaml
    /// </summary>
    public partial class CredentialsView
    {
        public CredentialsView()
        {
            // Loads the XAML; email, passwordshow and secretPassword stay null until then.
            this.InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox cannot bind its password: it is handed to the view model on each change.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((CredentialsViewModel)DataContext).Password = secretPassword.Password;
        }
    }
}
