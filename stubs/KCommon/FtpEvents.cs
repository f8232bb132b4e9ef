// Stand-in for the outside KCommon FTP client library (no registry serves it): the events, arguments
// and error type that EduPen7's FTP form uses.
using System;

namespace KCommon.Net.FTP
{
    public delegate void FtpCommandEventHandler(object sender, FtpCommandEventArgs args);
    public delegate void FtpResponseEventHandler(object sender, FtpResponseEventArgs args);
    public delegate void FtpFileEventHandler(object sender, IFtpFileTransferArgs args);

    public class FtpCommandEventArgs : EventArgs
    {
        public FtpCommandEventArgs(string command) { CommandString = command; }
        public string CommandString { get; private set; }
    }

    public class FtpResponseEventArgs : EventArgs
    {
        public FtpResponseEventArgs(string response) { ResponseString = response; }
        public string ResponseString { get; private set; }
    }

    public class FtpTransferResult
    {
        public FtpTransferResult(Exception error) { IsSuccess = error == null; }
        public bool IsSuccess { get; private set; }
    }

    public interface IFtpFileTransferArgs
    {
        int TransferedPercentage { get; }
        FtpTransferResult TransferResult { get; }
    }

    internal class FtpFileTransferArgs : IFtpFileTransferArgs
    {
        public FtpFileTransferArgs(int percentage, FtpTransferResult result)
        {
            TransferedPercentage = percentage;
            TransferResult = result;
        }
        public int TransferedPercentage { get; private set; }
        public FtpTransferResult TransferResult { get; private set; }
    }

    /// <summary>
    /// A failed FTP request; ResponseMessage is the server's reply where it sent one.
    /// </summary>
    public class FtpException : Exception
    {
        public FtpException(string message, string responseMessage, Exception inner)
            : base(message, inner)
        {
            ResponseMessage = responseMessage;
        }
        public string ResponseMessage { get; private set; }

        internal static FtpException From(Exception ex)
        {
            FluentFTP.Exceptions.FtpCommandException cmd = ex as FluentFTP.Exceptions.FtpCommandException;
            if (cmd == null)
                cmd = ex.InnerException as FluentFTP.Exceptions.FtpCommandException;
            string reply = cmd != null ? cmd.CompletionCode + " " + cmd.Message : "";
            return new FtpException(cmd != null ? cmd.Message : ex.Message, reply, ex);
        }
    }

    /// <summary>
    /// A file or folder of a listing; setting Name renames it on the server.
    /// </summary>
    public interface IFtpItem
    {
        string Name { get; set; }
    }
}
