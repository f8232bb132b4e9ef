/*
 * Runs the toolbar: each button's Click handler opens its own popup (foreground colour, background
 * colour, shapes, line styles, line thickness, objects) by setting that popup's IsOpen to true,
 * and nothing in this code closes one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// ToolbarControl.xaml 的互動邏輯
    /// </summary>
    public partial class ToolbarControl : UserControl
    {
        public ToolbarControl()
        {
            InitializeComponent();
        }

        private void WrapPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Setting IsOpen to true on a popup that is already open changes nothing, so repeated
        /// clicks leave it open.
        /// </summary>
        void tbFgColor_Click(object sender, RoutedEventArgs e)
        {
            fgColorPopup.IsOpen = true;

        }

        private void tbBgColor_Click(object sender, RoutedEventArgs e)
        {
            bgColorPopup.IsOpen = true;
        }

        private void btnShapes_Click(object sender, RoutedEventArgs e)
        {
            shapesPopup.IsOpen = true;
        }

        private void btnLineStyles_Click(object sender, RoutedEventArgs e)
        {
            lineStylesPopup.IsOpen = true;
        }

        private void btnLineThickness_Click(object sender, RoutedEventArgs e)
        {
            lineThicknessPopup.IsOpen = true;
        }

        private void btnObjects_Click(object sender, RoutedEventArgs e)
        {
            objectsPopup.IsOpen = true;
        }



    }
}
