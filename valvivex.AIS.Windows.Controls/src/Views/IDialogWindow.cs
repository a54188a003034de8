namespace valvivex.AIS.Windows.Controls.Views
{
    /// <summary>
    /// A dialog window as the view models see it.
    /// </summary>
    public interface IDialogWindow
    {
        void Close();

        bool IsClosed { get; }
    }
}
