/*
 * A WPF user control; its constructor builds the XAML-declared visual content.
 */
namespace BraneTia {
    public partial class imgIntroIconControl : System.Windows.Controls.UserControl {
        
        public imgIntroIconControl() {
            InitializeComponent();
        }
    }
}
