using System.Windows;
using System.Windows.Controls;

namespace BraneTia
{
    /// <summary>
    /// SizeChrome class의 default style key에 Themes/Generic.xaml에서 정의된 스타일 key로 생성
    /// </summary>
    public class SizeChrome : Control
    {
        static SizeChrome()
        {
            // Points the default style key at SizeChrome so its themed style and template apply.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome), new FrameworkPropertyMetadata(typeof(SizeChrome)));
        }
    }
}
