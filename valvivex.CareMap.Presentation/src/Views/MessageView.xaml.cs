using System.Windows;

namespace valvivex.CareMap.Presentation.Views
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView
    {
        public MessageView()
        {
            // Loads the XAML; separator1, separator2 and progressBar stay null before this.
            this.InitializeComponent();
        }
    }
}
