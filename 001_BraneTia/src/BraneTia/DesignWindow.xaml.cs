/*
 * Window whose content comes entirely from its XAML markup, which InitializeComponent loads.
 */
using Microsoft.Win32;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace BraneTia
{
    public partial class DesignWindow : Window
    {
        public DesignWindow()
        {
            InitializeComponent();
        }
    }
}
