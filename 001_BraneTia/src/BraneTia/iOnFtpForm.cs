/*
 * Runs a two-pane FTP client: the left list shows a local folder, the right list shows the
 * session's current remote directory, and the buttons move files between them or delete, create
 * and rename remote files. Each list row carries its meaning in its Tag: local folders and the
 * local ".." row hold a path string while local files hold null, and remote rows hold an
 * FtpDirectory or FtpFile while the remote ".." row holds null. Session events for commands,
 * responses and progress go through Invoke-based helpers before they touch controls, since they
 * may arrive off the UI thread. Transfers start asynchronously and end in Callback, which reloads
 * both lists on success.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using KCommon.Net.FTP;
using System.IO;


namespace BraneTia
{
    /// <summary>
    /// Customer Ftp Client
    /// </summary>
    public partial class iOnFtpForm : Form
    {
        /// <summary>
        /// Connects with the values in the text boxes; on success it loads the remote list from the
        /// session and writes the server, user and password back to AppConfig.
        /// </summary>
        private void Connect_Click(object sender, EventArgs e)
        {
            listFTPTrace.Items.Clear();
            if (ftpSession.IsConnected)
            {
                // Answering No keeps the current connection as it is; only Yes closes it before
                // the new attempt.
                if (MessageBox.Show("Already connected. disconnect and try new connection?", "",  MessageBoxButtons.YesNo) == DialogResult.No)
                        return;
                
                ftpSession.Close();
                btnDisconnect.Enabled = false;
                btnConnect.Enabled = true;
            }

            string server = textServer.Text.Trim();
            string user = textUser.Text.Trim();
            string pass = textPass.Text.Trim();

            // Only server and user are required; an empty password is passed on to Connect as is.
            if (String.IsNullOrEmpty(server) || String.IsNullOrEmpty(user))
            {
                MessageBox.Show("Invalid server name or user name");
                btnDisconnect.Enabled = false;
                btnConnect.Enabled = true;
                return;
            }
            try
            {
                ftpSession.Server = server;

                ftpSession.Connect(user, pass);
            }
            catch (FtpException ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message);
                return;
            }
            // Settings are saved and the buttons swapped only when the session reports connected;
            // a thrown error has already returned, so AppConfig keeps the last values that
            // connected.
            if (ftpSession.IsConnected)
            {
                FillListView();
                textRemotePath.Text = ftpSession.RootDirectory.FullName;

                AppConfig.FtpServer = server;
                AppConfig.FtpUser = user;
                AppConfig.FtpPassword = pass;

                btnDisconnect.Enabled = true;
                btnConnect.Enabled = false;
            }

        }
        #region Trace Delegation

        /// <summary>
        /// Delegate types matching the UI-thread helpers; the constructor binds the fields below to
        /// PrintMsgBg, PrintProgressBg and RefreshListViewBg so Invoke can call them.
        /// </summary>
        public delegate void DelegatePrintMsg(string msg, int n);
        public delegate void DelegatePrintProgress(int n);
        public delegate void DelegateRefreshListView();

        public DelegatePrintMsg delegatePrintMsg;
        public DelegatePrintProgress delegatePrintProgress;
        public DelegateRefreshListView delegateRefreshListView;


        private void PrintMsgBg(string msg, int counter)
        {
            listFTPTrace.BeginUpdate();
            listFTPTrace.Items.Add(msg);
            // Selecting the newest line scrolls the trace list so the latest command or response
            // stays visible.
            listFTPTrace.SelectedIndex = listFTPTrace.Items.Count - 1;
            listFTPTrace.EndUpdate();
        }
        private void PrintMsg(string msg, int counter)
        {
            // When called from a thread other than the form's, the call is re-run synchronously on
            // the UI thread and this caller waits for it.
            if (this.InvokeRequired)
            {
                this.Invoke(delegatePrintMsg, new object[] { msg, counter });
                return;
            }
            PrintMsgBg(msg, counter);
        }
        private void PrintProgressBg(int counter)
        {
            // ProgressBar rejects values outside Minimum to Maximum, which stay at the default 0
            // to 100 here, so the percentage must lie in that range.
            transferProgressBar.Value = counter;
        }
        private void PrintProgress(int counter)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(delegatePrintProgress, new object[] { counter });
                return;
            }
            PrintProgressBg(counter);
        }
        #endregion

        #region Ftp Event Handler
        private void OnFtpCommand(object sender, FtpCommandEventArgs args)
        {
            PrintMsg(args.CommandString, 0);

        }
        private void OnFtpResponse(object sender, FtpResponseEventArgs args)
        {
            PrintMsg(args.ResponseString, 0);

        }
        private void OnFileProgress(object sender, IFtpFileTransferArgs args)
        {
            // Progress arrives as a percentage and is shown directly as the bar value.
            PrintProgress(args.TransferedPercentage);

        }
        #endregion


        #region Control

        /// <summary>
        /// Resets the buttons to the disconnected state whether or not the session was still open.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (ftpSession.IsConnected)
            {
                ftpSession.Close();
            }
            btnDisconnect.Enabled = false;
            btnConnect.Enabled = true;
        }

        #endregion


        /// <summary>
        /// Lists one local folder: a ".." row whose Tag is the folder itself, then subfolders
        /// tagged with their full path and icon 0, then files with their byte size, icon 1 and no
        /// Tag. For example, C:\Data holding folder Logs and file a.txt gives rows "..", "Logs"
        /// with Tag C:\Data\Logs, and "a.txt" with Tag null.
        /// </summary>
        private void FillLocalListView(string path)
        {
            // A folder that cannot be read throws here, before the list is touched.
            string[] directories = System.IO.Directory.GetDirectories(path);
            string[] files = System.IO.Directory.GetFiles(path);
            listViewLocal.BeginUpdate();
            listViewLocal.Items.Clear();
            ListViewItem Item = new ListViewItem(new string[] { "..", "" }, 0);
            Item.Tag = path;
            listViewLocal.Items.Add(Item);
            foreach (string dir in directories)
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                Item = new ListViewItem(new string[] { di.Name, "" }, 0);
                Item.Tag = dir;
                listViewLocal.Items.Add(Item);
            }
            foreach (string file in files)
            {
                FileInfo di = new FileInfo(file);

                Item = new ListViewItem(new string[] { di.Name, di.Length.ToString() }, 1);
                listViewLocal.Items.Add(Item);

            }
            listViewLocal.EndUpdate();
           // The process current directory follows the shown folder; Upload hands over only the
           // bare file name of the selected row.
           Directory.SetCurrentDirectory(path);
		
        }

        /// <summary>
        /// Decodes the given bytes as UTF-8 text.
        /// </summary>
        private string _ToKo(byte[] ascii)
        {
            UTF8Encoding enc = new UTF8Encoding();

            return enc.GetString(ascii);
        }
        /// <summary>
        /// Rebuilds the remote list from the session's current directory as already loaded; callers
        /// call Refresh first when the server listing may have changed. The ".." row gets no Tag,
        /// which is how the double-click, delete and rename handlers tell it apart.
        /// </summary>
        private void FillListView()
        {
            listViewRemote.BeginUpdate();
            listViewRemote.Items.Clear();
            listViewRemote.Items.Add(new ListViewItem(new string[] { "..", "" }, 0));

            ListViewItem item;
            foreach (FtpDirectory subDir in ftpSession.CurrentDirectory.SubDirectories)
            {
                item = new ListViewItem(new string[] { subDir.Name, "" }, 0);
                item.Tag = subDir;
                listViewRemote.Items.Add(item);
            }

            foreach (FtpFile file in ftpSession.CurrentDirectory.Files)
            {
                item = new ListViewItem(new string[] { file.Name, file.Size.ToString() }, 1);
                item.Tag = file;
                listViewRemote.Items.Add(item);
            }
            listViewRemote.EndUpdate();
        }

        private void RefreshListViewBg()
        {
            // Row 0 is always the ".." row whose Tag is the shown local folder, so this reloads
            // the same folder rather than moving up.
            FillLocalListView((string)listViewLocal.Items[0].Tag);
            ftpSession.CurrentDirectory.Refresh();
            FillListView();
        }
        private void RefreshListView()
        {
            if (this.InvokeRequired)
            {
                // Reloading touches both list views and the session, so a call from the transfer
                // thread is moved onto the UI thread first.
                this.Invoke(delegateRefreshListView, null);
                return;
            }
            RefreshListViewBg();
        }

        /// <summary>
        /// 비동기 완료후 
        /// </summary>
        private void Callback(object sender, IFtpFileTransferArgs args)
        {
            // Only a successful transfer reloads the lists; otherwise they stay as they were.
            if (args.TransferResult.IsSuccess)
            {
                RefreshListView();
            }
        }

        /// <summary>
        /// Starts an asynchronous download of the selected remote file by name from the current
        /// remote directory; progress and completion come back through OnFileProgress and Callback.
        /// </summary>
        private void Download_Click(object sender, EventArgs e)
        {
            transferProgressBar.Value = 0;
            try
            {

                // With no selection, SelectedItems[0] throws and the catch below shows the
                // message.
                object obj = listViewRemote.SelectedItems[0].Tag;
                // Only rows tagged exactly FtpFile start a transfer; directory rows are ignored.
                if (obj.GetType() == typeof(FtpFile))
                {
                    ftpSession.CurrentDirectory.BeginGetFile(((FtpFile)obj).Name, new FtpFileEventHandler(Callback));
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Abort로 연결 끊기
        /// </summary>
        private void Abort_Click(object sender, EventArgs e)
        {
            // Asks the session to stop the running transfer; the progress bar is not reset here.
            ftpSession.AbortTransfer();

        }

        private void Upload_Click_1(object sender, EventArgs e)
        {
            transferProgressBar.Value = 0;
            try
            {
                // In the local list only file rows have a null Tag, so folders and the ".." row
                // are never uploaded.
                object obj = listViewLocal.SelectedItems[0].Tag;

                if (obj == null)
                {
                    // The row text is the file name; the upload goes into the session's current
                    // remote directory.
                    ftpSession.CurrentDirectory.BeginPutFile(listViewLocal.SelectedItems[0].Text, new FtpFileEventHandler(Callback));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// local listView더블클릭시 처리. Directory>> 다시 FillLocalListView부름.
        /// </summary>
        private void listViewLocal_Doubleclick(object sender, EventArgs e)
        {
            DirectoryInfo info;
            try
            {
                // The ".." row's Tag is the shown folder, so its parent is the target; at a drive
                // root GetParent returns null and nothing changes.
                if (listViewLocal.SelectedItems[0].Text == "..")
                {
                    info = System.IO.Directory.GetParent((string)listViewLocal.SelectedItems[0].Tag);
                    if (info != null)
                    {
                        FillLocalListView(info.FullName);
                        textLocalPath.Text = info.FullName;
                    }
                }
                else if (listViewLocal.SelectedItems[0].Tag != null)
                {
                    // Subfolder rows carry their full path; file rows have a null Tag and take
                    // neither branch.
                    info = new DirectoryInfo((string)listViewLocal.SelectedItems[0].Tag);


                    if (info != null)
                    {
                        FillLocalListView(info.FullName);
                        textLocalPath.Text = info.FullName;
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // A folder that cannot be opened leaves the previous listing and path text in
                // place.
                MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// Remote listView 더블클릭 
        /// </summary>
        private void liveViewRemote_Doubleclick(object sender, EventArgs e)
        {
            try
            {
                ListViewItem item = listViewRemote.SelectedItems[0];
                // A null Tag marks the ".." row; at the remote root Parent is null, so the
                // directory stays and the list is only redrawn.
                if (listViewRemote.SelectedItems[0].Tag == null)
                {
                    FtpDirectory parentDir = ftpSession.CurrentDirectory.Parent;
                    if (parentDir != null)
                        ftpSession.CurrentDirectory = parentDir;
                    FillListView();
                    textRemotePath.Text = ftpSession.CurrentDirectory.FullName;
                }
                else if (item.Tag.GetType() == typeof(FtpDirectory))
                {
                    // The entered subdirectory becomes the session's current directory, which
                    // later uploads, downloads, deletes and creates act on.
                    ftpSession.CurrentDirectory = (FtpDirectory)item.Tag;
                    FillListView();
                    textRemotePath.Text = ftpSession.CurrentDirectory.FullName;
                }
            }
            catch (FtpException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (IOException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void DeleteRemote_Click(object sender, EventArgs e)
        {
            if (listViewRemote.SelectedItems.Count == 0)
                return;
            try
            {
                object obj = listViewRemote.SelectedItems[0].Tag;

                // The ".." row has no Tag and is not deleted.
                if (obj != null && obj.GetType() == typeof(FtpFile))
                {

                    {
                        // Refresh after removal re-reads the listing so the deleted file drops out
                        // of the redrawn list.
                        ftpSession.CurrentDirectory.RemoveFile(((FtpFile)obj).Name);
                        ftpSession.CurrentDirectory.Refresh();
                        FillListView();
                    }

                }
            }
            catch (FtpException ex)
            {
                MessageBox.Show(ex.Message + " " + ex.ResponseMessage);
            }

        }

        private void CreateRemoteFile_Click(object sender, EventArgs e)
        {
            try
            {

                NewFileNameForm newFileForm = new NewFileNameForm();
                if (newFileForm.ShowDialog() != DialogResult.OK)
                    return;

                // The new file is created in the current remote directory and appears once the
                // listing is re-read.
                ftpSession.CurrentDirectory.CreateFile(newFileForm.FileName);
                ftpSession.CurrentDirectory.Refresh();
                FillListView();
            }
            catch (FtpException ex)
            {
                MessageBox.Show(ex.Message + " " + ex.ResponseMessage);
            }
        }

        private void Rename_Click(object sender, EventArgs e)
        {
            if (listViewRemote.SelectedItems.Count == 0)
                return;
            try
            {
                NewFileNameForm newFileForm = new NewFileNameForm();
                if (newFileForm.ShowDialog() != DialogResult.OK)
                    return;
                object obj = listViewRemote.SelectedItems[0].Tag;
                // The ".." row has no Tag and is not renamed.
                if (obj != null)
                {
                    // Any tagged remote row is treated as an IFtpItem and assigning Name performs
                    // the rename; the list is then redrawn from the loaded entries without
                    // Refresh.
                    IFtpItem item = (IFtpItem)obj;
                    item.Name = newFileForm.FileName;
                    FillListView();
                }
            }
            catch (FtpException ex)
            {
                MessageBox.Show(ex.Message + " " + ex.ResponseMessage);
            }
        }

        private void textUser_TextChanged(object sender, EventArgs e)
        {

        }

        private void iOnFtpForm_Load(object sender, EventArgs e)
        {

        }

    }
}
