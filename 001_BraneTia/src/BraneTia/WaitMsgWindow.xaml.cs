/*
 * A WPF window that shows a message, which it keeps as the content of its lblMsg label.
 */
namespace BraneTia {
    
    
    /// <summary>
    /// WaitMsgWindow
    /// </summary>
    public partial class WaitMsgWindow : System.Windows.Window {
        
        public WaitMsgWindow() {
            InitializeComponent();
        }
        
        public string Msg {
            get {
                // Returns the label's content as text via ToString.
                return lblMsg.Content.ToString();
            }
            set {
                lblMsg.Content = value;
            }
        }
    }
}
