namespace valvivex.Integra.Messages
{
    /// <summary>
    /// A notification for the user, shown by the host as a balloon.
    /// </summary>
    public class NotifyMessage
    {
        private NotifyMessage(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public static NotifyMessage Show(string text)
        {
            return new NotifyMessage(text);
        }
    }
}
