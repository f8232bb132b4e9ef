namespace BraneTia
{
    partial class iOnFtpForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public iOnFtpForm()
        {
            InitializeComponent();
            this.ftpSession = new KCommon.Net.FTP.Session();
            this.ftpSession.Port = 21;
            this.ftpSession.CommandSent += new KCommon.Net.FTP.FtpCommandEventHandler(this.OnFtpCommand);
            this.ftpSession.ResponseReceived += new KCommon.Net.FTP.FtpResponseEventHandler(this.OnFtpResponse);
            this.ftpSession.FileTransferProgress += new KCommon.Net.FTP.FtpFileEventHandler(this.OnFileProgress);
            FillLocalListView(AppConfig.DataRootPath);
            textLocalPath.Text = AppConfig.DataRootPath;

            this.listViewRemote.DoubleClick += new System.EventHandler(this.liveViewRemote_Doubleclick);
            this.listViewLocal.DoubleClick += new System.EventHandler(this.listViewLocal_Doubleclick);
            this.delegatePrintMsg = new iOnFtpForm.DelegatePrintMsg(this.PrintMsgBg);
            this.delegatePrintProgress = new iOnFtpForm.DelegatePrintProgress(this.PrintProgressBg);
            this.delegateRefreshListView = new iOnFtpForm.DelegateRefreshListView(this.RefreshListViewBg);
            this.textServer.Text = AppConfig.FtpServer;
            this.textUser.Text = AppConfig.FtpUser;
            this.textPass.Text = AppConfig.FtpPassword;
            this.btnDisconnect.Enabled = false;
            this.btnConnect.Enabled = true;

        }

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iOnFtpForm));
            this.btnConnect = new System.Windows.Forms.Button();
            this.listFTPTrace = new System.Windows.Forms.ListBox();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.textUser = new System.Windows.Forms.TextBox();
            this.textPass = new System.Windows.Forms.TextBox();
            this.textServer = new System.Windows.Forms.TextBox();
            this.Download = new System.Windows.Forms.Button();
            this.Abort = new System.Windows.Forms.Button();
            this.Upload = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.transferProgressBar = new System.Windows.Forms.ProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textLocalPath = new System.Windows.Forms.TextBox();
            this.listViewLocal = new System.Windows.Forms.ListView();
            this.columnLocalName = new System.Windows.Forms.ColumnHeader();
            this.columnLocalSize = new System.Windows.Forms.ColumnHeader();
            this.textRemotePath = new System.Windows.Forms.TextBox();
            this.Rename = new System.Windows.Forms.Button();
            this.CreateRemoteFile = new System.Windows.Forms.Button();
            this.DeleteRemote = new System.Windows.Forms.Button();
            this.listViewRemote = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnSize = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(505, 16);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(83, 33);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "connect";
            this.btnConnect.Click += new System.EventHandler(this.Connect_Click);
            // 
            // listFTPTrace
            // 
            this.listFTPTrace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listFTPTrace.ItemHeight = 12;
            this.listFTPTrace.Location = new System.Drawing.Point(8, 381);
            this.listFTPTrace.Name = "listFTPTrace";
            this.listFTPTrace.Size = new System.Drawing.Size(694, 112);
            this.listFTPTrace.TabIndex = 1;
            // 
            // btnDisconnect
            // 
            this.btnDisconnect.Location = new System.Drawing.Point(594, 16);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(87, 32);
            this.btnDisconnect.TabIndex = 3;
            this.btnDisconnect.Text = "Disconnect";
            this.btnDisconnect.Click += new System.EventHandler(this.button2_Click);
            // 
            // textUser
            // 
            this.textUser.Location = new System.Drawing.Point(218, 27);
            this.textUser.Name = "textUser";
            this.textUser.Size = new System.Drawing.Size(80, 21);
            this.textUser.TabIndex = 5;
            this.textUser.Text = "ftpuser";
            this.textUser.TextChanged += new System.EventHandler(this.textUser_TextChanged);
            // 
            // textPass
            // 
            this.textPass.Location = new System.Drawing.Point(303, 27);
            this.textPass.Name = "textPass";
            this.textPass.PasswordChar = '*';
            this.textPass.Size = new System.Drawing.Size(96, 21);
            this.textPass.TabIndex = 6;
            this.textPass.Text = "<ftp-password>";
            // 
            // textServer
            // 
            this.textServer.Location = new System.Drawing.Point(22, 27);
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(190, 21);
            this.textServer.TabIndex = 7;
            this.textServer.Text = "localhost";
            // 
            // Download
            // 
            this.Download.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Download.Location = new System.Drawing.Point(303, 103);
            this.Download.Name = "Download";
            this.Download.Size = new System.Drawing.Size(40, 32);
            this.Download.TabIndex = 8;
            this.Download.Text = "<<";
            this.Download.Click += new System.EventHandler(this.Download_Click);
            // 
            // Abort
            // 
            this.Abort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Abort.Location = new System.Drawing.Point(303, 146);
            this.Abort.Name = "Abort";
            this.Abort.Size = new System.Drawing.Size(40, 31);
            this.Abort.TabIndex = 9;
            this.Abort.Text = "X";
            this.Abort.Click += new System.EventHandler(this.Abort_Click);
            // 
            // Upload
            // 
            this.Upload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Upload.Location = new System.Drawing.Point(304, 72);
            this.Upload.Name = "Upload";
            this.Upload.Size = new System.Drawing.Size(39, 32);
            this.Upload.TabIndex = 11;
            this.Upload.Text = ">>";
            this.Upload.Click += new System.EventHandler(this.Upload_Click_1);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // transferProgressBar
            // 
            this.transferProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transferProgressBar.Location = new System.Drawing.Point(8, 495);
            this.transferProgressBar.Name = "transferProgressBar";
            this.transferProgressBar.Size = new System.Drawing.Size(694, 15);
            this.transferProgressBar.TabIndex = 19;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(8, 72);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textLocalPath);
            this.splitContainer1.Panel1.Controls.Add(this.listViewLocal);
            this.splitContainer1.Panel1.Controls.Add(this.Download);
            this.splitContainer1.Panel1.Controls.Add(this.Upload);
            this.splitContainer1.Panel1.Controls.Add(this.Abort);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textRemotePath);
            this.splitContainer1.Panel2.Controls.Add(this.Rename);
            this.splitContainer1.Panel2.Controls.Add(this.CreateRemoteFile);
            this.splitContainer1.Panel2.Controls.Add(this.DeleteRemote);
            this.splitContainer1.Panel2.Controls.Add(this.listViewRemote);
            this.splitContainer1.Size = new System.Drawing.Size(690, 303);
            this.splitContainer1.SplitterDistance = 346;
            this.splitContainer1.TabIndex = 20;
            // 
            // textLocalPath
            // 
            this.textLocalPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLocalPath.Location = new System.Drawing.Point(5, 6);
            this.textLocalPath.Name = "textLocalPath";
            this.textLocalPath.Size = new System.Drawing.Size(294, 21);
            this.textLocalPath.TabIndex = 16;
            // 
            // listViewLocal
            // 
            this.listViewLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLocal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnLocalName,
            this.columnLocalSize});
            this.listViewLocal.Location = new System.Drawing.Point(3, 31);
            this.listViewLocal.MultiSelect = false;
            this.listViewLocal.Name = "listViewLocal";
            this.listViewLocal.Size = new System.Drawing.Size(295, 240);
            this.listViewLocal.SmallImageList = this.imageList1;
            this.listViewLocal.TabIndex = 14;
            this.listViewLocal.UseCompatibleStateImageBehavior = false;
            this.listViewLocal.View = System.Windows.Forms.View.Details;
            // 
            // columnLocalName
            // 
            this.columnLocalName.Text = "Name";
            this.columnLocalName.Width = 165;
            // 
            // columnLocalSize
            // 
            this.columnLocalSize.Text = "Size";
            this.columnLocalSize.Width = 92;
            // 
            // textRemotePath
            // 
            this.textRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textRemotePath.Location = new System.Drawing.Point(13, 4);
            this.textRemotePath.Multiline = true;
            this.textRemotePath.Name = "textRemotePath";
            this.textRemotePath.Size = new System.Drawing.Size(324, 21);
            this.textRemotePath.TabIndex = 22;
            // 
            // Rename
            // 
            this.Rename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Rename.Location = new System.Drawing.Point(258, 277);
            this.Rename.Name = "Rename";
            this.Rename.Size = new System.Drawing.Size(61, 23);
            this.Rename.TabIndex = 21;
            this.Rename.Text = "Rename";
            this.Rename.Click += new System.EventHandler(this.Rename_Click);
            // 
            // CreateRemoteFile
            // 
            this.CreateRemoteFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CreateRemoteFile.Location = new System.Drawing.Point(188, 277);
            this.CreateRemoteFile.Name = "CreateRemoteFile";
            this.CreateRemoteFile.Size = new System.Drawing.Size(64, 23);
            this.CreateRemoteFile.TabIndex = 20;
            this.CreateRemoteFile.Text = "Create File";
            this.CreateRemoteFile.Click += new System.EventHandler(this.CreateRemoteFile_Click);
            // 
            // DeleteRemote
            // 
            this.DeleteRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DeleteRemote.Location = new System.Drawing.Point(110, 278);
            this.DeleteRemote.Name = "DeleteRemote";
            this.DeleteRemote.Size = new System.Drawing.Size(72, 22);
            this.DeleteRemote.TabIndex = 19;
            this.DeleteRemote.Text = "Delete";
            this.DeleteRemote.Click += new System.EventHandler(this.DeleteRemote_Click);
            // 
            // listViewRemote
            // 
            this.listViewRemote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewRemote.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnSize});
            this.listViewRemote.Location = new System.Drawing.Point(13, 31);
            this.listViewRemote.MultiSelect = false;
            this.listViewRemote.Name = "listViewRemote";
            this.listViewRemote.Size = new System.Drawing.Size(324, 240);
            this.listViewRemote.SmallImageList = this.imageList1;
            this.listViewRemote.TabIndex = 13;
            this.listViewRemote.UseCompatibleStateImageBehavior = false;
            this.listViewRemote.View = System.Windows.Forms.View.Details;
            // 
            // columnName
            // 
            this.columnName.Text = "Name";
            this.columnName.Width = 163;
            // 
            // columnSize
            // 
            this.columnSize.Text = "Size";
            this.columnSize.Width = 109;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.textServer);
            this.groupBox1.Controls.Add(this.textUser);
            this.groupBox1.Controls.Add(this.textPass);
            this.groupBox1.Controls.Add(this.btnConnect);
            this.groupBox1.Controls.Add(this.btnDisconnect);
            this.groupBox1.Location = new System.Drawing.Point(8, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(687, 58);
            this.groupBox1.TabIndex = 22;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Remote FTP Host";
            // 
            // iOnFtpForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(710, 515);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.transferProgressBar);
            this.Controls.Add(this.listFTPTrace);
            this.Name = "iOnFtpForm";
            this.Text = "Ftp Client";
            this.Load += new System.EventHandler(this.iOnFtpForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private KCommon.Net.FTP.Session ftpSession;
        private System.Windows.Forms.TextBox textUser;
        private System.Windows.Forms.TextBox textPass;
        private System.Windows.Forms.TextBox textServer;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Button Download;
        private System.Windows.Forms.Button Abort;
        private System.Windows.Forms.Button Upload;
        private System.Windows.Forms.ListBox listFTPTrace;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ProgressBar transferProgressBar;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView listViewLocal;
        private System.Windows.Forms.ColumnHeader columnLocalName;
        private System.Windows.Forms.ColumnHeader columnLocalSize;
        private System.Windows.Forms.Button Rename;
        private System.Windows.Forms.Button CreateRemoteFile;
        private System.Windows.Forms.Button DeleteRemote;
        private System.Windows.Forms.ListView listViewRemote;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.ColumnHeader columnSize;
        private System.Windows.Forms.TextBox textLocalPath;
        private System.Windows.Forms.TextBox textRemotePath;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
