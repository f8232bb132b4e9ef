/*
 * A WPF user control whose constructor only loads its markup-defined content through
 * InitializeComponent.
 */
namespace BraneTia {
    
    
    /// <summary>
    /// XpsViewer
    /// </summary>
    public partial class XpsViewer : System.Windows.Controls.UserControl {
        
        public XpsViewer() {
            InitializeComponent();
        }
    }
}
