using System.Windows;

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
    }
}
