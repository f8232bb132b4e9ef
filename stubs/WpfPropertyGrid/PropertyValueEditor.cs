// Stand-in for the outside WpfPropertyGrid library: the editor of one PropertyGrid row. An
// [Editor(typeof(X), typeof(PropertyValueEditor))] attribute names a subclass; other properties get
// this base.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace WpfPropertyGrid
{
    public class PropertyValueEditor
    {
        public PropertyValueEditor()
        {
        }

        /// <summary>
        /// Creates the element that edits item, bound to item.Value. The base gives a ComboBox of
        /// the TypeConverter's standard values when they are exclusive (enums, bool), otherwise a
        /// text box holding the value as the TypeConverter writes it.
        /// </summary>
        public virtual FrameworkElement CreateEditor(PropertyItem item)
        {
            TypeConverter converter = item.Descriptor.Converter;
            if (converter.GetStandardValuesSupported() && converter.GetStandardValuesExclusive())
            {
                var box = new ComboBox { ItemsSource = converter.GetStandardValues() };
                box.SetBinding(Selector.SelectedItemProperty, new Binding("Value") { Source = item, Mode = BindingMode.TwoWay });
                return box;
            }
            return CreateTextBox(item, new TypeConverterText(converter));
        }

        /// <summary>
        /// A text box bound to item.Value through converter; the text is written on Enter or when
        /// the box loses focus, and a text that cannot be written marks the box as invalid.
        /// </summary>
        protected static TextBox CreateTextBox(PropertyItem item, IValueConverter converter)
        {
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, new Binding("Value")
            {
                Source = item, Mode = BindingMode.TwoWay, Converter = converter, ValidatesOnExceptions = true,
            });
            box.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                    box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            };
            return box;
        }

        /// <summary>Shows the value as its TypeConverter's string; hands the text back unchanged for PropertyItem.SetValue to convert.</summary>
        private sealed class TypeConverterText : IValueConverter
        {
            private readonly TypeConverter converter;

            public TypeConverterText(TypeConverter converter)
            {
                this.converter = converter;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return converter.ConvertToString(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }
        }
    }
}
