// Stand-in for the outside WpfPropertyGrid library: edits a file path (or what the property's
// TypeConverter makes of one, e.g. an ImageSource) with a text box and a button opening an
// OpenFileDialog set by the property's OpenFileDialogOptionsAttribute.
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace WpfPropertyGrid.ValueEditors
{
    public class FileBrowserDialogPropertyValueEditor : PropertyValueEditor
    {
        public override FrameworkElement CreateEditor(PropertyItem item)
        {
            var options = (OpenFileDialogOptionsAttribute)item.Descriptor.Attributes[typeof(OpenFileDialogOptionsAttribute)];
            var browse = new Button { Content = "...", Padding = new Thickness(4, 0, 4, 0), Margin = new Thickness(2, 0, 0, 0) };
            browse.Click += (s, e) =>
            {
                var dialog = new OpenFileDialog { Filter = options.Filter, Title = options.Title };
                if (dialog.ShowDialog() == true)
                    item.SetValue(dialog.FileName);
            };

            var panel = new DockPanel();
            DockPanel.SetDock(browse, Dock.Right);
            panel.Children.Add(browse);
            panel.Children.Add(base.CreateEditor(item));
            return panel;
        }
    }
}
