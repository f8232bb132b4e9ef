// Stand-in for the outside KCommon FTP client library (no registry serves it): an FTP session whose
// protocol is handed on to FluentFTP, with only the members EduPen7's FTP form calls.
using System;
using FluentFTP;

namespace KCommon.Net.FTP
{
    public class Session
    {
        internal FtpClient Client;
        private FtpDirectory currentDirectory;
        internal volatile bool AbortRequested;

        public int Port { get; set; } = 21;
        public string Server { get; set; }

        public event FtpCommandEventHandler CommandSent;
        public event FtpResponseEventHandler ResponseReceived;
        public event FtpFileEventHandler FileTransferProgress;

        public bool IsConnected
        {
            get { return Client != null && Client.IsConnected; }
        }

        public FtpDirectory RootDirectory { get; private set; }

        /// <summary>
        /// Setting it changes the server's working directory.
        /// </summary>
        public FtpDirectory CurrentDirectory
        {
            get { return currentDirectory; }
            set
            {
                Run(() => Client.SetWorkingDirectory(value.FullName));
                currentDirectory = value;
            }
        }

        public void Connect(string user, string password)
        {
            FtpClient client = new FtpClient(Server, user, password, Port);
            client.LegacyLogger = OnLog;
            try
            {
                client.Connect();
            }
            catch (Exception ex)
            {
                client.Dispose();
                throw FtpException.From(ex);
            }
            Client = client;
            RootDirectory = new FtpDirectory(this, Client.GetWorkingDirectory(), null);
            currentDirectory = RootDirectory;
        }

        public void Close()
        {
            if (Client == null)
                return;
            Client.Disconnect();
            Client.Dispose();
            Client = null;
        }

        /// <summary>
        /// Stops the transfer running in the background; its callback reports it as failed.
        /// </summary>
        public void AbortTransfer()
        {
            AbortRequested = true;
        }

        internal void Run(Action request)
        {
            try
            {
                request();
            }
            catch (Exception ex)
            {
                throw FtpException.From(ex);
            }
        }

        internal void OnProgress(int percentage)
        {
            if (AbortRequested)
                throw new OperationCanceledException("Transfer aborted");
            if (percentage >= 0 && FileTransferProgress != null)
                FileTransferProgress(this, new FtpFileTransferArgs(percentage, null));
        }

        /// <summary>
        /// FluentFTP logs each command as "Command:  ..." and each reply as "Response: ...".
        /// </summary>
        private void OnLog(FtpTraceLevel level, string line)
        {
            string text = line.TrimStart('>', ' ');
            if (text.StartsWith("Command:") && CommandSent != null)
                CommandSent(this, new FtpCommandEventArgs(text.Substring(8).Trim()));
            else if (text.StartsWith("Response:") && ResponseReceived != null)
                ResponseReceived(this, new FtpResponseEventArgs(text.Substring(9).Trim()));
        }
    }
}
