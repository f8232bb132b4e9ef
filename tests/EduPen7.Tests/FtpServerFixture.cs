using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using BraneTia;

namespace EduPen7.Tests
{
    /// <summary>
    /// Runs Debian's pyftpdlib on 127.0.0.1:21 over a temporary folder, and points the
    /// program's local data folder at another temporary folder while the tests run.
    /// </summary>
    public sealed class FtpServerFixture : IDisposable
    {
        public const string User = "tester";
        public const string Password = "secret";
        public readonly string RemoteRoot;
        public readonly string LocalRoot;
        private readonly Process server;
        private readonly string savedDataRoot;

        public FtpServerFixture()
        {
            // The GUID in "N" form (32 hex digits, no hyphens) gives each fixture its own folder
            // tree.
            string root = Path.Combine(Path.GetTempPath(), "edupen7-ftp-" + Guid.NewGuid().ToString("N"));
            RemoteRoot = Directory.CreateDirectory(Path.Combine(root, "remote")).FullName;
            LocalRoot = Directory.CreateDirectory(Path.Combine(root, "local")).FullName;
            // Saved before it is overwritten so Dispose can restore the value the process had.
            savedDataRoot = AppConfig.DataRootPath;
            AppConfig.DataRootPath = LocalRoot;

            server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p 21 -w -d \"{RemoteRoot}\" -u {User} -P {Password}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            // Both redirected streams are drained asynchronously so the server does not stall on a
            // full pipe.
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            // Up to 100 attempts 100 ms apart, about ten seconds in all; the first successful
            // connect returns from the constructor.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", 21)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("FTP server did not start");
        }

        public void Dispose()
        {
            AppConfig.DataRootPath = savedDataRoot;
            if (!server.HasExited)
                server.Kill();
            // Waiting after Kill means the process has ended, and port 21 is released, before
            // Dispose returns.
            server.WaitForExit();
        }
    }
}
