// Stand-in for the outside KCommon FTP client library (no registry serves it): a remote folder, listed
// and changed through FluentFTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FluentFTP;

namespace KCommon.Net.FTP
{
    public class FtpDirectory : IFtpItem
    {
        private readonly Session session;
        private List<FtpDirectory> subDirectories;
        private List<FtpFile> files;

        internal FtpDirectory(Session session, string fullName, FtpDirectory parent)
        {
            this.session = session;
            FullName = fullName;
            Parent = parent;
        }

        public string FullName { get; private set; }

        /// <summary>
        /// null at the root of the session.
        /// </summary>
        public FtpDirectory Parent { get; private set; }

        public string Name
        {
            get { return Parent == null ? FullName : FullName.Substring(FullName.LastIndexOf('/') + 1); }
            set
            {
                Parent.Rename(Name, value);
                FullName = Parent.PathOf(value);
            }
        }

        public List<FtpDirectory> SubDirectories
        {
            get { if (subDirectories == null) Refresh(); return subDirectories; }
        }

        public List<FtpFile> Files
        {
            get { if (files == null) Refresh(); return files; }
        }

        /// <summary>
        /// Reads the listing again from the server.
        /// </summary>
        public void Refresh()
        {
            List<FtpDirectory> dirs = new List<FtpDirectory>();
            List<FtpFile> found = new List<FtpFile>();
            FtpListItem[] listing = null;
            session.Run(() => listing = session.Client.GetListing(FullName));
            foreach (FtpListItem item in listing)
            {
                if (item.Type == FtpObjectType.Directory)
                    dirs.Add(new FtpDirectory(session, PathOf(item.Name), this));
                else if (item.Type == FtpObjectType.File)
                    found.Add(new FtpFile(this, item.Name, item.Size));
            }
            subDirectories = dirs;
            files = found;
        }

        internal string PathOf(string name)
        {
            return FullName.TrimEnd('/') + "/" + name;
        }

        internal void Rename(string oldName, string newName)
        {
            session.Run(() => session.Client.Rename(PathOf(oldName), PathOf(newName)));
        }

        /// <summary>
        /// Downloads the file into the process's current directory in the background.
        /// </summary>
        public void BeginGetFile(string name, FtpFileEventHandler callback)
        {
            string local = Path.Combine(Directory.GetCurrentDirectory(), name);
            string remote = PathOf(name);
            BeginTransfer(callback, () => session.Client.DownloadFile(local, remote, FtpLocalExists.Overwrite,
                FtpVerify.None, p => session.OnProgress((int)p.Progress)));
        }

        /// <summary>
        /// Uploads the file from the process's current directory in the background.
        /// </summary>
        public void BeginPutFile(string name, FtpFileEventHandler callback)
        {
            string local = Path.Combine(Directory.GetCurrentDirectory(), name);
            string remote = PathOf(name);
            BeginTransfer(callback, () => session.Client.UploadFile(local, remote, FtpRemoteExists.Overwrite,
                false, FtpVerify.None, p => session.OnProgress((int)p.Progress)));
        }

        private void BeginTransfer(FtpFileEventHandler callback, Func<FtpStatus> transfer)
        {
            session.AbortRequested = false;
            Thread worker = new Thread(() =>
            {
                Exception error = null;
                try
                {
                    if (transfer() == FtpStatus.Failed)
                        error = new FtpException("Transfer failed", "", null);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (callback != null)
                    callback(session, new FtpFileTransferArgs(error == null ? 100 : 0, new FtpTransferResult(error)));
            });
            worker.IsBackground = true;
            worker.Start();
        }

        public void RemoveFile(string name)
        {
            session.Run(() => session.Client.DeleteFile(PathOf(name)));
        }

        /// <summary>
        /// Creates an empty file.
        /// </summary>
        public void CreateFile(string name)
        {
            session.Run(() => session.Client.UploadBytes(new byte[0], PathOf(name)));
        }
    }
}
