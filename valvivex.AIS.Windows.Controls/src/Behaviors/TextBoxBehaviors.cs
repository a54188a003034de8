/*
 * Attaches input behaviors to WPF text boxes through attached properties: a command run on each
 * typed input, a command run after a text paste, and filters that limit input to digits or to a
 * decimal number. Each property's change callback adds its event handlers when the value is
 * non-null or true, and removes them otherwise. The paste parts share one static flag across every
 * text box: a pasting handler raises it, and the next TextChanged handler acts on it and lowers
 * it. Both numeric modes also select all text when the box gets focus.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    public class TextBoxBehaviors
    {
        #region Command on Text Changed

        //Using a DependencyProperty as the backing store for OnPreviewText.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty OnPreviewTextCommandProperty =
            DependencyProperty.RegisterAttached("OnPreviewText", typeof(ICommand), typeof(TextBoxBehaviors), new FrameworkPropertyMetadata((ICommand)null, OnPreviewTextChanged));

        public static void SetOnPreviewText(TextBox target, ICommand value)
        {
            target.SetValue(OnPreviewTextCommandProperty, value);
        }

        public static ICommand GetOnPreviewText(TextBox target)
        {
            return (ICommand)target.GetValue(OnPreviewTextCommandProperty);
        }

        /// <summary>
        /// Only TextBox targets are handled. Any non-null command adds the PreviewTextInput
        /// handler, and null removes it.
        /// </summary>
        private static void OnPreviewTextChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is TextBox element)
            {
                if (e.NewValue != null)
                {
                    element.PreviewTextInput += Element_OnPreviewText;
                }
                else
                {
                    element.PreviewTextInput -= Element_OnPreviewText;
                }
            }
        }

        private static void Element_OnPreviewText(
            object sender,
            TextCompositionEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // PreviewTextInput fires before the typed text is inserted. The binding source
            // therefore receives the text as it was before this keystroke, and the new input is
            // only in e.Text.
            BindingExpression bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null)
                bindingExpression.UpdateSource();

            ICommand command = GetOnPreviewText(textBox);
            // The command gets the TextCompositionEventArgs itself as parameter, so it can read
            // e.Text or set Handled to stop the input.
            if (command.CanExecute(e))
                command.Execute(e);
        }

        #endregion

        #region On Paste Behavior

        /// <summary>
        /// Shared by every text box that uses OnPaste, IsDigit or IsDecimal. A pasting handler sets
        /// it, and the TextChanged handler that consumes it clears it.
        /// </summary>
        private static bool bIsPasteOperation = false;
        private static string strPreviousString = "";

        #region Dependency Property
        public static readonly DependencyProperty OnPasteProperty =
            DependencyProperty.RegisterAttached("OnPaste", typeof(ICommand), typeof(TextBoxBehaviors), new FrameworkPropertyMetadata((ICommand)null, OnPasteChanged));

        #endregion

        #region Getter / Setter

        public static ICommand GetOnPaste(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(OnPasteProperty);
        }

        public static void SetOnPaste(DependencyObject obj, ICommand value)
        {
            obj.SetValue(OnPasteProperty, value);
        }
        #endregion

        private static void OnPasteChanged(
             DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            if (target is TextBox element)
            {
                if (e.NewValue != null)
                {
                    // The pasting handler only marks the operation. The command runs later from
                    // TextChanged, once the pasted text is in the box.
                    DataObject.AddPastingHandler(element, OnPaste);

                    element.TextChanged += new TextChangedEventHandler(OnPasteTextChanged);

                }
                else
                {
                    DataObject.RemovePastingHandler(element, OnPaste);

                    element.TextChanged -= new TextChangedEventHandler(OnPasteTextChanged);
                }
            }
        }

        private static void OnPaste(
            object sender,
            DataObjectPastingEventArgs e)
        {
            e.Handled = false;
            // Only data that offers Unicode text, directly or through conversion, counts as a text
            // paste. Other pastes leave the flag unchanged and are not cancelled here.
            bool isText = e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true);

            // is it text?
            if (!isText) return;
            TextBox tbSender = (TextBox)sender;
            strPreviousString = tbSender.Text;
            bIsPasteOperation = true;
        }

        private static void OnPasteTextChanged(
            object sender,
            TextChangedEventArgs e)
        {
            // A text change while the flag is raised runs the command, with the
            // TextChangedEventArgs as parameter. The flag is lowered whether or not CanExecute
            // allows the command.
            if (bIsPasteOperation)
            {
                ICommand command = GetOnPaste((TextBox)sender);
                if (command.CanExecute(e))
                    command.Execute(e);

                bIsPasteOperation = false;
            }
        }
        #endregion

        #region Is Digit Behavior

        public static readonly DependencyProperty IsDigitProperty =
            DependencyProperty.RegisterAttached("IsDigit", typeof(bool), typeof(TextBoxBehaviors), new PropertyMetadata(false, OnDigitValueChanged));

        public static bool GetIsDigit(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDigitProperty);
        }

        public static void SetIsDigit(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDigitProperty, value);
        }

        private static void OnDigitValueChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(dependencyObject is TextBox textBox))
                return;

            // Typed characters are filtered. Pastes are only tagged, so that the following
            // TextChanged can strip the pasted text.
            if ((e.NewValue is bool && (bool)e.NewValue))
            {
                textBox.GotFocus += SelectAll;
                textBox.PreviewTextInput += OnDigitTextInput;
                textBox.PreviewKeyDown += OnDigitPreviewKeyDown;
                DataObject.AddPastingHandler(textBox, OnDigitPaste);

                textBox.TextChanged += OnDigitTextChanged;
            }
            else
            {
                textBox.GotFocus -= SelectAll;
                textBox.PreviewTextInput -= OnDigitTextInput;
                textBox.PreviewKeyDown -= OnDigitPreviewKeyDown;
                DataObject.RemovePastingHandler(textBox, OnDigitPaste);

                textBox.TextChanged -= OnDigitTextChanged;
            }
        }
       

        private static void OnDigitTextChanged(object sender, TextChangedEventArgs e)
        {
            if (bIsPasteOperation)
            {
                TextBox textbox = (TextBox)sender;
                // The whole text is filtered, not just the pasted part.
                textbox.Text = GetDigits(textbox.Text);
                bIsPasteOperation = false;
            }
        }

        private static void OnDigitPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is blocked at key level because, in WPF, the space key does not reach
            // PreviewTextInput.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private static void OnDigitTextInput(
            object sender,
            TextCompositionEventArgs e)
        {
            // The whole composition is rejected if any character is not a digit. char.IsDigit
            // accepts any Unicode decimal digit, not only 0-9.
            if (e.Text.Any(c => !char.IsDigit(c)))
            {
                e.Handled = true;
            }
        }

        private static void OnDigitPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Text pastes go through and raise the flag. Any other content cancels the paste.
            if (e.DataObject.GetDataPresent(DataFormats.Text))
            {
                bIsPasteOperation = true;
            }
            else
            {
                e.CancelCommand();
            }
        }

        private static string GetDigits(string value)
        {
            // Only digits and the plus sign are kept. Example: "+39 (06) 123" becomes "+3906123".
            Regex regex = new Regex("[^0-9+]");
            return regex.Replace(value, "");
        }

        #endregion

        #region IsDecimal Behavior

        public static readonly DependencyProperty IsDecimalProperty = DependencyProperty.RegisterAttached("IsDecimal",
            typeof(bool),
            typeof(TextBoxBehaviors),
            new PropertyMetadata(false, OnIsDecimalValueChanged));

        public static bool GetIsDecimal(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDecimalProperty);
        }

        public static void SetIsDecimal(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDecimalProperty, value);
        }

        private static void OnIsDecimalValueChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            if (!(dependencyObject is TextBox textBox)) return;

            if ((e.NewValue is bool && (bool)e.NewValue))
            {
                textBox.GotFocus += SelectAll;
                textBox.PreviewTextInput += OnIsDecimalTextInput;
                textBox.PreviewKeyDown += OnIsDecimalPreviewKeyDown;
                // The digit paste handler is reused, so the flag it raises is consumed by
                // OnIsDecimalTextChanged.
                DataObject.AddPastingHandler(textBox, OnDigitPaste);

                textBox.TextChanged += OnIsDecimalTextChanged;
            }
            else
            {
                textBox.GotFocus -= SelectAll;
                textBox.PreviewTextInput -= OnIsDecimalTextInput;
                textBox.PreviewKeyDown -= OnIsDecimalPreviewKeyDown;
                DataObject.RemovePastingHandler(textBox, OnDigitPaste);

                textBox.TextChanged -= OnIsDecimalTextChanged;
            }
        }

        private static void OnIsDecimalTextChanged(object sender, TextChangedEventArgs e)
        {
            if (bIsPasteOperation)
            {
                TextBox textbox = (TextBox)sender;
                // Digits and the decimal point stay. Example: "12.50 EUR" becomes "12.50".
                textbox.Text = Regex.Replace(textbox.Text, "[^0-9.]", "");
                bIsPasteOperation = false;
            }
        }


        private static void OnIsDecimalPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }

            // A decimal separator key does not insert a character. It moves the caret just after
            // the first '.'. Example: in "12.50" the caret goes to 3. With no '.', IndexOf gives
            // -1 and the caret goes to 0.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.OemComma)
            {
                if (sender is TextBox textbox)
                    textbox.CaretIndex = textbox.Text.IndexOf('.') + 1;

                e.Handled = true;
            }
        }

        private static void OnIsDecimalTextInput(
            object sender,
            TextCompositionEventArgs e)
        {
            // A typed '.' is rejected here too, so a point can only come from the existing text or
            // from a paste.
            if (e.Text.Any(c => !char.IsDigit(c)))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Event Handler

        private static void SelectAll(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed, so OriginalSource can be a nested element. Only a TextBox or a
            // PasswordBox has its text selected, and any other source is ignored.
            if (e.OriginalSource is FrameworkElement descendantElement)
            {
                if (descendantElement is TextBox)
                {
                    ((System.Windows.Controls.Primitives.TextBoxBase)descendantElement).SelectAll();
                }
                else if (descendantElement is PasswordBox)
                {
                    ((PasswordBox)descendantElement).SelectAll();
                }
            }
        }
        #endregion
    }
}
