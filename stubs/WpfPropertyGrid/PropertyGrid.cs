// Stand-in for the outside WpfPropertyGrid library: a property grid built of WPF's own Grid, listing
// the browsable properties of SelectedObject under their categories.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfPropertyGrid
{
    public delegate void PropertyValueChangedEventHandler(object sender, PropertyValueChangedEventArgs e);

    public class PropertyValueChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One row per browsable property, named by its DisplayName, with its Description as tool tip,
    /// grouped by Category in the order the categories first appear. Each row is edited by the
    /// PropertyValueEditor that the property's [Editor] attribute names, or by the base
    /// PropertyValueEditor (its TypeConverter). After any value is written every row is read again,
    /// since one setter may change other properties, and PropertyValueChanged is raised.
    /// </summary>
    public class PropertyGrid : ContentControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            "SelectedObject", typeof(object), typeof(PropertyGrid),
            new FrameworkPropertyMetadata(null, (d, e) => ((PropertyGrid)d).Build()));

        private static readonly PropertyValueEditor DefaultEditor = new PropertyValueEditor();

        private List<PropertyItem> properties = new List<PropertyItem>();

        public event PropertyValueChangedEventHandler PropertyValueChanged;

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public IEnumerable<PropertyItem> Properties
        {
            get { return properties; }
        }

        internal void OnValueWritten(PropertyItem item)
        {
            foreach (PropertyItem property in properties)
                property.Refresh();
            PropertyValueChanged?.Invoke(this, new PropertyValueChangedEventArgs());
        }

        private void Build()
        {
            object component = SelectedObject;
            properties = component == null
                ? new List<PropertyItem>()
                : TypeDescriptor.GetProperties(component, new Attribute[] { BrowsableAttribute.Yes })
                    .Cast<PropertyDescriptor>().Select(d => new PropertyItem(this, component, d)).ToList();

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            foreach (IGrouping<string, PropertyItem> category in properties.GroupBy(p => p.Category))
            {
                var header = new TextBlock { Text = category.Key, FontWeight = FontWeights.Bold, Background = Brushes.Gainsboro, Padding = new Thickness(2) };
                Grid.SetColumnSpan(header, 2);
                AddRow(grid, header, null);
                foreach (PropertyItem item in category)
                {
                    var name = new TextBlock { Text = item.DisplayName, ToolTip = item.Description, Margin = new Thickness(8, 2, 4, 2), VerticalAlignment = VerticalAlignment.Center };
                    var editor = item.Descriptor.GetEditor(typeof(PropertyValueEditor)) as PropertyValueEditor ?? DefaultEditor;
                    FrameworkElement element = editor.CreateEditor(item);
                    element.IsEnabled = !item.Descriptor.IsReadOnly;
                    element.Margin = new Thickness(0, 1, 2, 1);
                    Grid.SetColumn(element, 1);
                    AddRow(grid, name, element);
                }
            }
            Content = new ScrollViewer { Content = grid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private static void AddRow(Grid grid, UIElement first, UIElement second)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            foreach (UIElement element in new[] { first, second }.Where(e => e != null))
            {
                Grid.SetRow(element, grid.RowDefinitions.Count - 1);
                grid.Children.Add(element);
            }
        }
    }
}
