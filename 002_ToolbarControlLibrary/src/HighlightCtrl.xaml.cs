/*
 * User control whose look comes from its XAML; the constructor only loads that markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

namespace ToolbarControlLibrary
{
    /// <summary>
    /// Interaction logic for HighlightCtrl.xaml
    /// </summary>
    public partial class HighlightCtrl : UserControl
    {
        public HighlightCtrl()
        {
            InitializeComponent();
        }

    }
}
