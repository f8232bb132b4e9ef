using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using WpfPropertyGrid;

namespace Sample4.CustomTypeEditors.MyEditors
{
    /// <summary>
    /// Edits a Point with two text boxes, X and Y; each writes back the whole Point with only its
    /// own coordinate changed.
    /// </summary>
    public sealed class PointPropertyValueEditor:PropertyValueEditor
    {
        public PointPropertyValueEditor()
        {
        }

        public override FrameworkElement CreateEditor(PropertyItem item)
        {
            UniformGrid panel = new UniformGrid { Columns = 2 };
            // X is added first, so with two columns X sits on the left and Y on the right.
            foreach (bool isY in new[] { false, true })
            {
                // Each box gets its own converter, which knows which coordinate it shows.
                TextBox box = CreateTextBox(item, new Coordinate(item, isY));
                box.ToolTip = isY ? "Y" : "X";
                panel.Children.Add(box);
            }
            return panel;
        }

        private sealed class Coordinate : IValueConverter
        {
            private readonly PropertyItem item;
            private readonly bool isY;

            public Coordinate(PropertyItem item, bool isY)
            {
                this.item = item;
                this.isY = isY;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The bound value must be a Point; anything else throws here.
                Point point = (Point)value;
                return (isY ? point.Y : point.X).ToString(culture);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // This starts from the item's current Point, not the typed text, so the other
                // coordinate keeps its value. For example, (3,4) with "7" typed in the Y box gives
                // (3,7).
                Point point = (Point)item.Value;
                // Parsed in the binding's culture; text that is not a number throws.
                double number = double.Parse((string)value, culture);
                if (isY)
                    point.Y = number;
                else
                    point.X = number;
                // Point is a struct, so the changed copy must be returned; item.Value itself is
                // untouched.
                return point;
            }
        }
    }
}
