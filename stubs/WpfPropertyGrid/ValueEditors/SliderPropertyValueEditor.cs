// Stand-in for the outside WpfPropertyGrid library: edits a number (or a uniform Thickness) with a
// WPF Slider whose range comes from the property's NumberRangeAttribute.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace WpfPropertyGrid.ValueEditors
{
    public class SliderPropertyValueEditor : PropertyValueEditor
    {
        public override FrameworkElement CreateEditor(PropertyItem item)
        {
            var range = (NumberRangeAttribute)item.Descriptor.Attributes[typeof(NumberRangeAttribute)];
            var slider = new Slider
            {
                Minimum = range.Min, Maximum = range.Max, SmallChange = range.Step, LargeChange = range.Step * 10,
                TickFrequency = range.Step, IsSnapToTickEnabled = true,
                AutoToolTipPlacement = AutoToolTipPlacement.TopLeft, AutoToolTipPrecision = range.Precision,
            };
            slider.SetBinding(RangeBase.ValueProperty, new Binding("Value")
            {
                Source = item, Mode = BindingMode.TwoWay, Converter = new NumberOf(item.Descriptor.PropertyType, range.Precision),
            });

            var text = new TextBlock { Width = 40, Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            text.SetBinding(TextBlock.TextProperty, new Binding("Value") { Source = slider, StringFormat = "F" + range.Precision });
            var panel = new DockPanel();
            DockPanel.SetDock(text, Dock.Right);
            panel.Children.Add(text);
            panel.Children.Add(slider);
            return panel;
        }

        /// <summary>The slider's double for a number, or for a Thickness its Left; back as a number of the property's type, or a uniform Thickness.</summary>
        private sealed class NumberOf : IValueConverter
        {
            private readonly Type propertyType;
            private readonly int precision;

            public NumberOf(Type propertyType, int precision)
            {
                this.propertyType = propertyType;
                this.precision = precision;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is Thickness thickness ? thickness.Left : System.Convert.ToDouble(value, culture);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                double number = Math.Round((double)value, precision);
                if (propertyType == typeof(Thickness))
                    return new Thickness(number);
                return System.Convert.ChangeType(number, propertyType, culture);
            }
        }
    }
}
