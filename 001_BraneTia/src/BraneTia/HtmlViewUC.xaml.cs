using System.Windows;
using System.Windows.Controls;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for HtmlViewUC.xaml
    /// </summary>
    public partial class HtmlViewUC : UserControl
    {
        /// <summary>
        /// Holds only an empty grid, so the control has no content until something is added to it.
        /// </summary>
        public HtmlViewUC()
        {
            InitializeComponent();
        }

    }
}
