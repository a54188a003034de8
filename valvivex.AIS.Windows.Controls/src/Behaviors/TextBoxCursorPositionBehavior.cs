/*
 * Lets a mouse press place a text box's caret at the character under the pointer. A boolean
 * attached property adds or removes the PreviewMouseDown handler that does this.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    public class TextBoxCursorPositionBehavior
    {
        public static readonly DependencyProperty TrackCaretProperty =
            DependencyProperty.RegisterAttached("TrackCaret", typeof(bool), typeof(TextBoxCursorPositionBehavior), new PropertyMetadata(false, OnTrackCaretChanged));

        public static bool GetTrackCaret(DependencyObject obj)
        {
            return (bool)obj.GetValue(TrackCaretProperty);
        }

        public static void SetTrackCaret(DependencyObject obj, bool value)
        {
            obj.SetValue(TrackCaretProperty, value);
        }

        /// <summary>
        /// A true value attaches the handler and false detaches it.
        /// </summary>
        private static void OnTrackCaretChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not a TextBox ignore the property.
            if (!(d is TextBox txbox))
                return;

            bool valueNew = (bool)e.NewValue;
            if (valueNew)
            {

                txbox.PreviewMouseDown += MouseDownEvent;

            }
            else
            {
                txbox.PreviewMouseDown -= MouseDownEvent;
            }
        }

        private static void MouseDownEvent(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // The box captures the mouse before the caret is moved.
            textBox.CaptureMouse();
            // With snapToText false, a point that is not over a character gives -1, which puts the
            // caret at the end. Example: clicking right of "abc" gives -1 and caret 3.
            int charIndex = textBox.GetCharacterIndexFromPoint(Mouse.GetPosition(textBox), false);
            textBox.CaretIndex = charIndex == -1 ? textBox.Text.Length : charIndex;
        }
    }
}
