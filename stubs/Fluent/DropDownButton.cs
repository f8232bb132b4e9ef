// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fluent
{
    /// <summary>
    /// A button showing its Header that opens a drop-down holding its child elements (its Items).
    /// The template in Themes/Generic.xaml pairs a toggle button with the popup PART_Popup. A click
    /// on a menu item inside closes the drop-down, as a drop-down menu does.
    /// </summary>
    public class DropDownButton : HeaderedItemsControl
    {
        private Popup popup;

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
        }

        public DropDownButton()
        {
            AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler(OnItemClick), true);
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            if (popup != null)
                popup.IsOpen = false;
        }

        /// <summary>
        /// Raised each time the drop-down opens, with this button as sender.
        /// </summary>
        public event EventHandler DropDownOpened;

        public override void OnApplyTemplate()
        {
            if (popup != null)
            {
                popup.Opened -= OnPopupOpened;
            }
            base.OnApplyTemplate();
            popup = GetTemplateChild("PART_Popup") as Popup;
            if (popup != null)
            {
                popup.Opened += OnPopupOpened;
            }
        }

        private void OnPopupOpened(object sender, EventArgs e)
        {
            DropDownOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
