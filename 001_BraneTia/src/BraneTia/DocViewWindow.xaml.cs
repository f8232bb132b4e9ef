/*
 * Shows a paginated document in a window; the Document property forwards straight to the docView
 * element, so reads return what that viewer holds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

namespace BraneTia
{
    /// <summary>
    /// Interaction logic for DocViewWindow.xaml
    /// </summary>
    public partial class DocViewWindow : Window
    {
        public DocViewWindow()
        {
            InitializeComponent();
        }

        public IDocumentPaginatorSource Document
        {
            set { this.docView.Document = value; }
            get { return this.docView.Document; }
        }
    }
}
