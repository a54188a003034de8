/*
 * Binds the window title to the Title of the CareMapViewModel that becomes its DataContext. On
 * each DataContext change the old title binding is cleared first, and a new binding is created
 * only when the new context is a CareMapViewModel.
 */
using valvivex.AIS.Windows.Controls.Views;
using System.Windows;
using valvivex.CareMap.Presentation.ViewModels;

namespace valvivex.CareMap.Presentation.Views
{
    public partial class CareMapView : BaseDialogWindow
    {
        public CareMapView()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //Remove older bindings
            System.Windows.Data.BindingOperations.ClearBinding(this, Window.TitleProperty);
            //DataContext changed
            if (e.NewValue is CareMapViewModel vm)
            {
                //Bind next DataContext
                var binding = new System.Windows.Data.Binding()
                {
                    Source = vm,
                    Path = new PropertyPath("Title"),
                    Mode = System.Windows.Data.BindingMode.TwoWay,
                    UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                };
                // Two-way binding with the PropertyChanged trigger writes a title changed on the
                // window back to the view model at once.
                System.Windows.Data.BindingOperations.SetBinding(this, Window.TitleProperty, binding);
            }
        }
    }
}
