using valvivex.AIS.Windows.Controls.Commands;
using valvivex.AIS.Windows.Controls.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.Views
{
    /// <summary>
    /// Base window of the dialogs. On close it tells its view model through RaiseCloseWindow.
    /// </summary>
    public class BaseDialogWindow : Window, IDialogWindow
    {
        static BaseDialogWindow()
        {
            // Commands re-query CanExecute whenever WPF suggests it, e.g. after typing.
            DelegateCommand.RequeryHook = (handler, add) =>
            {
                if (add)
                    CommandManager.RequerySuggested += handler;
                else
                    CommandManager.RequerySuggested -= handler;
            };
        }

        public bool IsClosed { get; private set; }

        protected override void OnClosed(EventArgs e)
        {
            IsClosed = true;
            base.OnClosed(e);
            (DataContext as DialogBaseViewModel)?.RaiseCloseWindow();
        }
    }
}
