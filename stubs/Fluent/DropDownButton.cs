// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Fluent
{
    /// <summary>
    /// A button showing its Header that opens a drop-down holding its child elements (its Items).
    /// The template in Themes/Generic.xaml pairs a toggle button with the popup PART_Popup.
    /// </summary>
    public class DropDownButton : HeaderedItemsControl
    {
        private Popup popup;

        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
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
