using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for DocViewCtrl.xaml
    /// </summary>
    public partial class DocViewCtrl : UserControl
    {
        /// <summary>
        /// Holds only an empty grid, so the control has no content until something is added to it.
        /// </summary>
        public DocViewCtrl()
        {
            InitializeComponent();
        }
    }
}
