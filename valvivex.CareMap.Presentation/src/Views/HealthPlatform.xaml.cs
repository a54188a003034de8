using System.Windows;

namespace valvivex.CareMap.Presentation.Views
{
    /// <summary>
    /// Interaction logic for HealthPlatform.xaml
    /// </summary>
    public partial class HealthPlatform
    {
        /// <summary>
        /// The XAML root element supplies the base class, BaseDialogWindow.
        /// </summary>
        public HealthPlatform()
        {
            this.InitializeComponent();
        }
    }
}
