/*
 * Collects a URL in a dialog: Url reads and writes the text box directly, and OK or Cancel closes
 * the dialog with true or false.
 */
using System.Windows;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for UrlInputWindow.xaml
    /// </summary>
    public partial class UrlInputWindow : Window
    {
        public UrlInputWindow()
        {
            InitializeComponent();
        }

        public string Url
        {
            get { return tbUrl.Text; }
            set { tbUrl.Text = value; }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog.
            DialogResult = false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Url = tbUrl.Text;
        }
    }
}
