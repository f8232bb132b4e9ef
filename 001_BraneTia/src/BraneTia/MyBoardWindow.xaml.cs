/*
 * Window hosting a capture-desktop command that is always enabled; both handlers mark their events
 * handled, so routing stops here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BraneTia
{
    public partial class MyBoardWindow : Window
    {
        public MyBoardWindow()
        {
            InitializeComponent();
        }

        private void captureDesktop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void captureDesktop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only marks the event handled; no capture work runs here.
            e.Handled = true;
        }
    }
}
