/*
 * Code-behind for a WPF user control whose content is defined in its XAML markup.
 */
namespace BraneTia {
    using System.Windows.Controls;

    /// <summary>
    /// MovieElem
    /// </summary>
    public partial class MovieElem : UserControl {

        public MovieElem() {
            InitializeComponent();
        }
    }
}
