using System;
using System.Windows;
using System.Windows.Controls;

namespace BraneTia
{
    using System.IO;

    /// <summary>
    /// DbgWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DbgWindow : Window
    {
        private StreamWriter output = null;
        public DbgWindow()
        {
            InitializeComponent();
        }

        private void cbUseLog_Checked(object sender, RoutedEventArgs e)
        {
            if (this.output == null)
                this.output = new StreamWriter(AppConfig.AppRootPath + "\\dbg.log");
            // Only the first check opens the file, and a later check reuses that writer. Console
            // output goes to dbg.log from here on, even after the box is unchecked, because
            // nothing restores the previous writer.
            Console.SetOut(this.output);
        }

        private void cbUseLog_Unloaded(object sender, RoutedEventArgs e)
        {
            // The log file is closed only when the checkbox unloads, and only if it was ever
            // checked; console output goes back to the standard output, and a later check opens
            // the file again.
            if (this.output != null)
            {
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
                this.output.Close();
                this.output = null;
            }
        }

        // class property
        public bool UseDbg
        {
            set { this.cbUseLog.IsChecked = value; }
            get { return this.cbUseLog.IsChecked.Value; }
        }

        public void DbgMsg(string msg)
        {
            this.lbDbgInfo.Items.Add(msg);
            // Selecting the last index keeps the newest message selected.
            this.lbDbgInfo.SelectedIndex = this.lbDbgInfo.Items.Count - 1;

        }
    }
}
