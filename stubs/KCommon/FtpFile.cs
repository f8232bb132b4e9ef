// Stand-in for the outside KCommon FTP client library (no registry serves it): a remote file of a listing.
namespace KCommon.Net.FTP
{
    public class FtpFile : IFtpItem
    {
        private readonly FtpDirectory directory;
        private string name;

        internal FtpFile(FtpDirectory directory, string name, long size)
        {
            this.directory = directory;
            this.name = name;
            Size = size;
        }

        public long Size { get; private set; }

        /// <summary>
        /// Setting it renames the file on the server.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                directory.Rename(name, value);
                name = value;
            }
        }
    }
}
