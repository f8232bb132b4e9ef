// Stand-in for the outside Fluent ribbon library (no registry serves it): only the members EduPen7 calls.
using System.Windows;

namespace Fluent
{
    /// <summary>
    /// A WPF Button that also shows a large icon (any object, e.g. an Image or a Grid) above its
    /// content. Its look is in Themes/Generic.xaml.
    /// </summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty LargeIconProperty =
            DependencyProperty.Register("LargeIcon", typeof(object), typeof(Button));

        static Button()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
        }

        public object LargeIcon
        {
            get { return GetValue(LargeIconProperty); }
            set { SetValue(LargeIconProperty, value); }
        }
    }
}
