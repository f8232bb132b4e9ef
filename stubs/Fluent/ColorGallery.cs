// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>
    /// A palette of colour swatches to pick from. The items are Colors: a standard palette unless
    /// ItemsSource is given other colours. Picking a swatch, or setting SelectedColor from code,
    /// raises SelectedColorChanged with the gallery as sender. A SelectedColor that is not in the
    /// palette leaves no swatch selected. Its look is in Themes/Generic.xaml.
    /// </summary>
    public class ColorGallery : ListBox
    {
        private static readonly Color[] StandardColors =
        {
            Colors.Black, Colors.DimGray, Colors.Gray, Colors.DarkGray, Colors.LightGray,
            Colors.White, Colors.Brown, Colors.Maroon, Colors.Olive, Colors.Navy,
            Colors.Red, Colors.Orange, Colors.Yellow, Colors.Green, Colors.Teal,
            Colors.Cyan, Colors.Blue, Colors.Purple, Colors.Magenta, Colors.Pink
        };

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorGallery),
            new PropertyMetadata(null, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(ColorGallery));

        /// <summary>
        /// Set while SelectedColor and the selected swatch are brought in line, so neither change
        /// feeds back into the other.
        /// </summary>
        private bool syncing;

        static ColorGallery()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorGallery), new FrameworkPropertyMetadata(typeof(ColorGallery)));
        }

        public ColorGallery()
        {
            ItemsSource = StandardColors;
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedEventHandler SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorGallery gallery = (ColorGallery)d;
            if (!gallery.syncing)
            {
                gallery.syncing = true;
                Color? color = (Color?)e.NewValue;
                if (color.HasValue && gallery.Items.Contains(color.Value))
                {
                    gallery.SelectedItem = color.Value;
                }
                else
                {
                    gallery.SelectedItem = null;
                }
                gallery.syncing = false;
            }
            gallery.RaiseEvent(new RoutedEventArgs(SelectedColorChangedEvent, gallery));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!syncing && SelectedItem is Color)
            {
                syncing = true;
                SelectedColor = (Color)SelectedItem;
                syncing = false;
            }
        }
    }
}
