namespace valvivex.AIS.Windows.Controls.ViewModels
{
    /// <summary>
    /// A message shown in a dialog, with its waiting state.
    /// </summary>
    public class MessageViewModel : DialogBaseViewModel
    {
        public string Text
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public bool IsWaiting
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public MessageViewModel Waiting(string text)
        {
            Text = text;
            return this;
        }

        public void Begin()
        {
            IsWaiting = true;
        }
    }

    /// <summary>
    /// How a dialog was left.
    /// </summary>
    public enum ResultViewModel
    {
        None,
        Close,
        Save,
    }
}
