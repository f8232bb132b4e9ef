// Stand-in for the outside ColorPicker library (namespace Microsoft.Samples.CustomControls; no registry
// serves it): a colour picker with a slider for each of alpha, red, green and blue and a preview swatch.
// SelectedColorChanged is raised whenever SelectedColor changes.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Samples.CustomControls
{
    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(ColorPicker));

        private readonly Slider sliderA;
        private readonly Slider sliderR;
        private readonly Slider sliderG;
        private readonly Slider sliderB;
        private readonly Rectangle preview;
        private bool updatingSliders;

        public ColorPicker()
        {
            preview = new Rectangle();
            preview.Height = 40;
            preview.Margin = new Thickness(4);
            preview.Stroke = Brushes.Gray;

            StackPanel panel = new StackPanel();
            panel.Children.Add(preview);
            sliderA = AddSlider(panel, "A");
            sliderR = AddSlider(panel, "R");
            sliderG = AddSlider(panel, "G");
            sliderB = AddSlider(panel, "B");
            Content = panel;

            ShowColor(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private Slider AddSlider(Panel panel, string name)
        {
            DockPanel row = new DockPanel();
            row.Margin = new Thickness(4, 2, 4, 2);

            TextBlock label = new TextBlock();
            label.Text = name;
            label.Width = 16;
            DockPanel.SetDock(label, Dock.Left);
            row.Children.Add(label);

            Slider slider = new Slider();
            slider.Minimum = 0;
            slider.Maximum = 255;
            slider.Width = 256;
            slider.IsSnapToTickEnabled = true;
            slider.TickFrequency = 1;
            slider.ValueChanged += Slider_ValueChanged;

            TextBlock value = new TextBlock();
            value.Width = 32;
            value.TextAlignment = TextAlignment.Right;
            value.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Value") { Source = slider });
            DockPanel.SetDock(value, Dock.Right);
            row.Children.Add(value);
            row.Children.Add(slider);

            panel.Children.Add(row);
            return slider;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (updatingSliders)
                return;

            SelectedColor = Color.FromArgb((byte)sliderA.Value, (byte)sliderR.Value, (byte)sliderG.Value, (byte)sliderB.Value);
        }

        private void ShowColor(Color color)
        {
            updatingSliders = true;
            sliderA.Value = color.A;
            sliderR.Value = color.R;
            sliderG.Value = color.G;
            sliderB.Value = color.B;
            updatingSliders = false;

            preview.Fill = new SolidColorBrush(color);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.ShowColor((Color)e.NewValue);
            picker.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, picker));
        }
    }
}
