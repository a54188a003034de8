using System.Windows;
using System.Windows.Input;

namespace valvivex.AIS.Windows.Controls.Behaviors
{
    /// <summary>
    /// Mostra un oggetto di tipo popup Visibilità = Visible quando si preme il mouse
    /// su un oggetto sovrastante e rimane visibile finche non si ha un 
    /// evento MouseLeave o MouseUp. Alla fine rende l'oggetto Visibilità = Collapse 
    /// </summary>
    public class MouseDownVisibilityBehavior
    {

        public static readonly DependencyProperty CollapsedElementProperty =
            DependencyProperty.RegisterAttached("CollapsedElement", typeof(UIElement), typeof(MouseDownVisibilityBehavior), new PropertyMetadata(null, new PropertyChangedCallback(OnCollapsedElementChanged)));

        public static UIElement GetCollapsedElement(UIElement uiElement)
        {
            return (UIElement)uiElement.GetValue(CollapsedElementProperty);
        }

        public static void SetCollapsedElement(UIElement uiElement, UIElement value)
        {
            if (value != null)
                value.Visibility = Visibility.Collapsed;
            uiElement.SetValue(CollapsedElementProperty, value);
        }

        private static void OnCollapsedElementChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement senderUI = (UIElement)sender;
            // Clearing the value detaches all three handlers. The last pop-up keeps whatever
            // visibility it had.
            if (e.NewValue == null)
            {
                senderUI.MouseDown -= MouseDownEvent;
                senderUI.MouseLeave -= MouseLeaveEvent;
                senderUI.MouseUp -= MouseUpEvent;
            }
            else
            {
                // Handlers are attached only on a change from null. Swapping in another element
                // keeps the existing handlers, which read the current value on each event, and
                // leaves the new element's visibility to the setter.
                if (e.OldValue == null)
                {
                    ((UIElement)e.NewValue).Visibility = Visibility.Collapsed;
                    senderUI.MouseDown += MouseDownEvent;
                    senderUI.MouseLeave += MouseLeaveEvent;
                    senderUI.MouseUp += MouseUpEvent;
                }
            }
        }

        private static void MouseUpEvent(object sender, MouseButtonEventArgs e)
        {
            UIElement collapseElement = GetCollapsedElement((UIElement)sender);
            collapseElement.Visibility = Visibility.Collapsed;
            collapseElement.Focus();
        }

        /// <summary>
        /// Leaving the host hides the pop-up just as releasing the button does, so it shows only
        /// while the button is held over the host.
        /// </summary>
        private static void MouseLeaveEvent(object sender, MouseEventArgs e)
        {
            UIElement collapseElement = GetCollapsedElement((UIElement)sender);
            collapseElement.Visibility = Visibility.Collapsed;
            collapseElement.Focus();
        }

        /// <summary>
        /// Any mouse button shows the pop-up. A RoutedEventArgs parameter fits
        /// MouseButtonEventHandler because of parameter contravariance.
        /// </summary>
        private static void MouseDownEvent(object sender, RoutedEventArgs e)
        {
            UIElement collapseElement = GetCollapsedElement((UIElement)sender);
            collapseElement.Visibility = Visibility.Visible;
            collapseElement.Focus();
        }
    }
}
