// Stand-in for the outside SomeTools library's FolderBrowserDialogEx (no registry serves it): a folder
// picker that hands on to Windows Forms' FolderBrowserDialog.
using System.Windows.Forms;

namespace SomeTools.Utils
{
    public class FolderBrowserDialogEx
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string SelectedPath
        {
            get { return dialog.SelectedPath; }
            set { dialog.SelectedPath = value; }
        }

        public DialogResult ShowDialog()
        {
            return dialog.ShowDialog();
        }
    }
}
