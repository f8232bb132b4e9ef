using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BraneTia
{
    /// <summary>
    /// Palette entry for a media item. Its Content is the kind name ("movie", "image", "web", ...)
    /// that DrawingCanvas and DesignerCanvas hand to MakeMediaObject after a drop; the button
    /// shows ImageSource above that name.
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton));

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// The look comes from a default Style in the metadata, not from a local value, so
        /// XamlWriter does not copy it into the XAML that the palette drags.
        /// </summary>
        static ImageButton()
        {
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
            image.SetBinding(Image.SourceProperty, new Binding("ImageSource")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ImageButton), 1)
            });
            image.SetValue(Image.StretchProperty, Stretch.Uniform);
            FrameworkElementFactory name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding());
            name.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.AppendChild(image);
            panel.AppendChild(name);

            Style style = new Style(typeof(ImageButton));
            style.Setters.Add(new Setter(ContentTemplateProperty, new DataTemplate { VisualTree = panel }));
            StyleProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(style));
        }
    }
}
