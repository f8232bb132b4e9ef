/*
 * Lets the user edit the stroke of a Path. Assigning TargetPath copies that path's stroke settings
 * into the pathSample preview and the colorSel picker. After that, each option button or colour
 * change is applied first to the preview and then, when a target is set, to the target itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using WpfPropertyGrid;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Interaction logic for PenTypeConfigCtrl.xaml
    /// </summary>
    public partial class PenTypeConfigCtrl : UserControl
    {
        public PenTypeConfigCtrl()
        {
            InitializeComponent();
        }

        public UIElement TargetButton
        { get; set; }

        private Path targetPath;
        public Path TargetPath
        {
            get
            {
                return targetPath;
            }
            set
            {
                targetPath = value;
                // A non-null target must have a SolidColorBrush stroke, because both colour lines
                // cast to it. Null resets only the preview stroke and the picker colour to black,
                // so the preview's thickness, dashes and caps keep their earlier values.
                if (value!=null)
                {
                    pathSample.Stroke = value.Stroke;
                    pathSample.StrokeThickness = value.StrokeThickness;
                    pathSample.StrokeDashArray = value.StrokeDashArray;
                    pathSample.StrokeStartLineCap = value.StrokeStartLineCap;
                    pathSample.StrokeEndLineCap = value.StrokeEndLineCap;
                    colorSel.Color = ((SolidColorBrush)value.Stroke).Color;
                    // The picker takes alpha as a fraction: a byte of 128 becomes 128 / 255.0,
                    // about 0.502, and 255 becomes 1.0.
                    colorSel.Alpha = ((SolidColorBrush)value.Stroke).Color.A / 255.0;
                }
                else { pathSample.Stroke = Brushes.Black; colorSel.Color = Colors.Black; }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each option button's content is a Line, and the stroke value that Line carries is
            // the one offered; the dash and cap handlers below read their Line the same way.
            var obj = (sender as Button).Content as Line;
            pathSample.StrokeThickness= obj.StrokeThickness;
            if (TargetPath != null) TargetPath.StrokeThickness = obj.StrokeThickness;
        }

        private void btnLineType_Click(object sender, RoutedEventArgs e)
        {
            var obj = (sender as Button).Content as Line;
            pathSample.StrokeDashArray = obj.StrokeDashArray;
            if (TargetPath != null) TargetPath.StrokeDashArray = obj.StrokeDashArray;
        }

        private void btnLineEndType_Click(object sender, RoutedEventArgs e)
        {
            var obj = (sender as Button).Content as Line;
       
            pathSample.StrokeStartLineCap = obj.StrokeStartLineCap;
            pathSample.StrokeEndLineCap = obj.StrokeEndLineCap;
            if (TargetPath != null)
            {
                TargetPath.StrokeStartLineCap = obj.StrokeStartLineCap;
                TargetPath.StrokeEndLineCap = obj.StrokeEndLineCap;
            }
        }

        private void colorSel_ColorChanged(object sender, ColorChangedEventArgs e)
        {
            pathSample.Stroke = new SolidColorBrush(e.Color);
            // The target gets a brush of its own, not the preview's.
            if (TargetPath != null) TargetPath.Stroke = new SolidColorBrush(e.Color);

        }
    }
}
