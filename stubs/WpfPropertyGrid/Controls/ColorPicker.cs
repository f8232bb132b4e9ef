// Stand-in for the outside WpfPropertyGrid library: a colour picker made of WPF's own buttons and
// slider, a swatch of every named colour and an alpha slider.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WpfPropertyGrid.Controls
{
    /// <summary>
    /// Color carries the alpha: setting Alpha (0..1) changes Color.A and setting Color sets Alpha.
    /// ColorChanged is raised whenever Color changes, by the user or by code.
    /// </summary>
    public class ColorPicker : ContentControl
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorPropertyChanged));

        public static readonly DependencyProperty AlphaProperty = DependencyProperty.Register(
            "Alpha", typeof(double), typeof(ColorPicker),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnAlphaPropertyChanged));

        private readonly Rectangle preview = new Rectangle { Width = 24, Height = 16, Stroke = Brushes.Gray, Fill = Brushes.Black };

        public event ColorChangedEventHandler ColorChanged;

        public ColorPicker()
        {
            var swatches = new UniformGrid { Columns = 16 };
            foreach (Color color in typeof(Colors).GetProperties().Select(p => (Color)p.GetValue(null, null)).Where(c => c.A == 255))
            {
                var swatch = new Button { Padding = new Thickness(0), Margin = new Thickness(1), ToolTip = color.ToString() };
                swatch.Content = new Rectangle { Width = 12, Height = 12, Fill = new SolidColorBrush(color) };
                swatch.Click += (s, e) => Color = Color.FromArgb(Color.A, color.R, color.G, color.B);
                swatches.Children.Add(swatch);
            }

            var alpha = new Slider { Minimum = 0, Maximum = 1, SmallChange = 0.01, LargeChange = 0.1, Margin = new Thickness(4, 0, 0, 0), ToolTip = "Alpha" };
            alpha.SetBinding(RangeBase.ValueProperty, new Binding("Alpha") { Source = this, Mode = BindingMode.TwoWay });
            var alphaRow = new DockPanel { Margin = new Thickness(1, 4, 1, 1) };
            DockPanel.SetDock(preview, Dock.Left);
            alphaRow.Children.Add(preview);
            alphaRow.Children.Add(alpha);

            var panel = new StackPanel();
            panel.Children.Add(swatches);
            panel.Children.Add(alphaRow);
            Content = panel;
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>The opacity of Color, from 0 to 1.</summary>
        public double Alpha
        {
            get { return (double)GetValue(AlphaProperty); }
            set { SetValue(AlphaProperty, value); }
        }

        private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            Color color = (Color)e.NewValue;
            if (AlphaByte(picker.Alpha) != color.A)
                picker.Alpha = color.A / 255.0;
            picker.preview.Fill = new SolidColorBrush(color);
            picker.ColorChanged?.Invoke(picker, new ColorChangedEventArgs(color));
        }

        private static void OnAlphaPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (ColorPicker)d;
            Color color = picker.Color;
            color.A = AlphaByte((double)e.NewValue);
            picker.Color = color;
        }

        private static byte AlphaByte(double alpha)
        {
            return (byte)System.Math.Round(System.Math.Max(0, System.Math.Min(1, alpha)) * 255);
        }
    }
}
