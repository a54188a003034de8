using System;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.Commands
{
    /// <summary>
    /// A command made of two delegates. A missing CanExecuteDelegate means always executable.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// Set by the WPF side (BaseDialogWindow) to forward CanExecuteChanged subscriptions to
        /// CommandManager.RequerySuggested: true adds the handler, false removes it.
        /// </summary>
        public static Action<EventHandler, bool> RequeryHook { get; set; }

        public Action<object> ExecuteDelegate { get; set; }

        public Func<object, bool> CanExecuteDelegate { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { RequeryHook?.Invoke(value, true); }
            remove { RequeryHook?.Invoke(value, false); }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteDelegate == null || CanExecuteDelegate(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteDelegate?.Invoke(parameter);
        }
    }
}
