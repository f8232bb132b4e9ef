// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
using System.Windows;
using System.Windows.Media;

namespace Fluent
{
    /// <summary>
    /// A WPF ToggleButton that also shows a large icon (any object, e.g. an Image or a Grid) and a
    /// small icon image above its content. Its look is in Themes/Generic.xaml.
    /// </summary>
    public class ToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty LargeIconProperty =
            Button.LargeIconProperty.AddOwner(typeof(ToggleButton));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ToggleButton));

        static ToggleButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButton), new FrameworkPropertyMetadata(typeof(ToggleButton)));
        }

        public object LargeIcon
        {
            get { return GetValue(LargeIconProperty); }
            set { SetValue(LargeIconProperty, value); }
        }

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
