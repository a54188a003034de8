using valvivex.AIS.Windows.Controls.Commands;
using valvivex.AIS.Windows.Controls.Views;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.ViewModels
{
    /// <summary>
    /// Base of the dialog view models: property values kept by name, change notification and the
    /// close command. It names no WPF type, so view models built on it load without WPF.
    /// </summary>
    public abstract class DialogBaseViewModel : INotifyPropertyChanged
    {
        private readonly ConcurrentDictionary<string, object> values = new ConcurrentDictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the window of this view model closes.
        /// </summary>
        public event EventHandler OnCloseWindow;

        protected DialogBaseViewModel()
        {
            CloseWindow = new DelegateCommand { ExecuteDelegate = o => (o as IDialogWindow)?.Close() };
        }

        /// <summary>
        /// Closes the window passed as parameter.
        /// </summary>
        public ICommand CloseWindow { get; }

        protected T GetValue<T>([CallerMemberName] string propertyName = null)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? (T)value : default(T);
        }

        protected void SetValue<T>(T value, [CallerMemberName] string propertyName = null)
        {
            values[propertyName] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaiseCloseWindow()
        {
            OnCloseWindow?.Invoke(this, EventArgs.Empty);
        }
    }
}
