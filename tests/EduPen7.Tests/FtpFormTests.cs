using System.IO;
using System.Linq;
using BraneTia;
using Xunit;

namespace EduPen7.Tests
{
    /// <summary>
    /// The FTP upload form (iOnFtpForm), driven against a real FTP server.
    /// </summary>
    public class FtpFormTests : IClassFixture<FtpServerFixture>
    {
        private readonly FtpServerFixture server;

        public FtpFormTests(FtpServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Stops the test right away if the login did not succeed. The recorded messages go into
        /// the assert text, so the reason for the refusal shows.
        /// </summary>
        private FormDriver ConnectedForm()
        {
            FormDriver ftp = new FormDriver(new iOnFtpForm());
            ftp.Type("textServer", "127.0.0.1");
            ftp.Type("textUser", FtpServerFixture.User);
            ftp.Type("textPass", FtpServerFixture.Password);
            ftp.Click("btnConnect");
            Assert.True(ftp.Get<System.Windows.Forms.Button>("btnDisconnect").Enabled, string.Join(" | ", ftp.Messages));
            return ftp;
        }

        [Fact]
        public void ConnectShowsRemoteRootAndRemembersTheServer()
        {
            File.WriteAllText(Path.Combine(server.RemoteRoot, "root.txt"), "root");
            // The name outside ASCII checks that such names come through the remote listing
            // intact.
            File.WriteAllText(Path.Combine(server.RemoteRoot, "수업.txt"), "lesson");
            using (FormDriver ftp = ConnectedForm())
            {
                Assert.Equal("/", ftp.Get<System.Windows.Forms.TextBox>("textRemotePath").Text);
                Assert.Contains("root.txt", ftp.Names("listViewRemote"));
                Assert.Contains("수업.txt", ftp.Names("listViewRemote"));
                Assert.False(ftp.Get<System.Windows.Forms.Button>("btnConnect").Enabled);
                // The trace list must show what the connection did.
                Assert.NotEmpty(ftp.Get<System.Windows.Forms.ListBox>("listFTPTrace").Items);
            }
            // A second form, opened after the first is disposed, must start with the last server,
            // user and password. So the form keeps them beyond its own lifetime.
            using (FormDriver again = new FormDriver(new iOnFtpForm()))
            {
                Assert.Equal("127.0.0.1", again.Get<System.Windows.Forms.TextBox>("textServer").Text);
                Assert.Equal(FtpServerFixture.User, again.Get<System.Windows.Forms.TextBox>("textUser").Text);
                Assert.Equal(FtpServerFixture.Password, again.Get<System.Windows.Forms.TextBox>("textPass").Text);
            }
        }

        [Fact]
        public void UploadSendsTheSelectedLocalFile()
        {
            File.WriteAllText(Path.Combine(server.LocalRoot, "up.txt"), "upload me");
            using (FormDriver ftp = ConnectedForm())
            {
                // Disconnecting and connecting again makes the upload run on a second connection
                // of the same form.
                ftp.Click("btnDisconnect");
                ftp.Click("btnConnect");
                // Leaves the local folder through its parent row and comes back into the folder
                // named local, so the file is selected after local navigation.
                ftp.DoubleClick("listViewLocal", "..");
                ftp.DoubleClick("listViewLocal", "local");
                ftp.Select("listViewLocal", "up.txt");
                ftp.Click("Upload");
                // The transfer goes on after the click returns, so the test pumps until the remote
                // list shows the file.
                ftp.WaitUntil(() => ftp.Names("listViewRemote").Contains("up.txt"));
                Assert.Equal("upload me", File.ReadAllText(Path.Combine(server.RemoteRoot, "up.txt")));
                // A finished upload leaves the progress bar full.
                Assert.Equal(100, ftp.Get<System.Windows.Forms.ProgressBar>("transferProgressBar").Value);
            }
        }

        [Fact]
        public void DownloadFetchesTheSelectedRemoteFile()
        {
            File.WriteAllText(Path.Combine(server.RemoteRoot, "down.txt"), "download me");
            using (FormDriver ftp = ConnectedForm())
            {
                ftp.Select("listViewRemote", "down.txt");
                ftp.Click("Download");
                // The download must show in the local list and land in LocalRoot.
                ftp.WaitUntil(() => ftp.Names("listViewLocal").Contains("down.txt"));
                Assert.Equal("download me", File.ReadAllText(Path.Combine(server.LocalRoot, "down.txt")));
            }
        }

        [Fact]
        public void CreateRenameAndDeleteARemoteFile()
        {
            using (FormDriver ftp = ConnectedForm())
            {
                // The answer is set before the click because the name form opens inside it and the
                // timer fills it in there.
                ftp.FileNameAnswer = "made.txt";
                ftp.Click("CreateRemoteFile");
                Assert.Contains("made.txt", ftp.Names("listViewRemote"));
                // A created remote file is empty.
                Assert.Equal(0, new FileInfo(Path.Combine(server.RemoteRoot, "made.txt")).Length);

                ftp.Select("listViewRemote", "made.txt");
                ftp.FileNameAnswer = "renamed.txt";
                // Renaming uses the same name form, now answered with the new name.
                ftp.Click("Rename");
                Assert.Contains("renamed.txt", ftp.Names("listViewRemote"));
                Assert.True(File.Exists(Path.Combine(server.RemoteRoot, "renamed.txt")));
                Assert.False(File.Exists(Path.Combine(server.RemoteRoot, "made.txt")));

                ftp.Select("listViewRemote", "renamed.txt");
                ftp.Click("DeleteRemote");
                Assert.DoesNotContain("renamed.txt", ftp.Names("listViewRemote"));
                Assert.False(File.Exists(Path.Combine(server.RemoteRoot, "renamed.txt")));
            }
        }

        [Fact]
        public void EditsOnTheParentRowNoRowOrACancelledNameChangeNothing()
        {
            File.WriteAllText(Path.Combine(server.RemoteRoot, "keep.txt"), "keep");
            using (FormDriver ftp = ConnectedForm())
            {
                ftp.Select("listViewRemote", "..");
                ftp.Click("DeleteRemote");
                ftp.FileNameAnswer = "parent.txt";
                ftp.Click("Rename");
                // Clears the selection directly, with no pump, so the next clicks see no selected
                // row.
                ftp.List("listViewRemote").SelectedItems.Clear();
                ftp.Click("DeleteRemote");
                ftp.Click("Rename");

                // The cancel applies to both following clicks, the rename of keep.txt and the
                // create.
                ftp.CancelFileName = true;
                ftp.FileNameAnswer = "cancelled.txt";
                ftp.Select("listViewRemote", "keep.txt");
                ftp.Click("Rename");
                ftp.Click("CreateRemoteFile");

                Assert.Contains("keep.txt", ftp.Names("listViewRemote"));
                Assert.True(File.Exists(Path.Combine(server.RemoteRoot, "keep.txt")));
                Assert.False(File.Exists(Path.Combine(server.RemoteRoot, "cancelled.txt")));
                Assert.DoesNotContain("parent.txt", ftp.Names("listViewRemote"));
            }
        }

        [Fact]
        public void EnterARemoteFolderAndGoBack()
        {
            Directory.CreateDirectory(Path.Combine(server.RemoteRoot, "sub"));
            File.WriteAllText(Path.Combine(server.RemoteRoot, "sub", "inner.txt"), "x");
            using (FormDriver ftp = ConnectedForm())
            {
                // Entering a folder makes the path /sub. The list is then exactly the parent row
                // followed by the folder's file, in that order.
                ftp.DoubleClick("listViewRemote", "sub");
                Assert.Equal("/sub", ftp.Get<System.Windows.Forms.TextBox>("textRemotePath").Text);
                Assert.Equal(new[] { "..", "inner.txt" }, ftp.Names("listViewRemote"));

                ftp.DoubleClick("listViewRemote", "..");
                Assert.Equal("/", ftp.Get<System.Windows.Forms.TextBox>("textRemotePath").Text);
                Assert.Contains("sub", ftp.Names("listViewRemote"));
            }
        }

        [Fact]
        public void EmptyServerNameIsRefused()
        {
            using (FormDriver ftp = new FormDriver(new iOnFtpForm()))
            {
                // A server name of only a space is refused like an empty one. Exactly one message
                // is shown, and the buttons stay as they were before connecting.
                ftp.Type("textServer", " ");
                ftp.Click("btnConnect");
                Assert.Equal(new[] { "Invalid server name or user name" }, ftp.Messages);
                Assert.True(ftp.Get<System.Windows.Forms.Button>("btnConnect").Enabled);
                Assert.False(ftp.Get<System.Windows.Forms.Button>("btnDisconnect").Enabled);
            }
        }

        [Fact]
        public void WrongPasswordShowsTheServersRefusal()
        {
            using (FormDriver ftp = new FormDriver(new iOnFtpForm()))
            {
                ftp.Type("textServer", "127.0.0.1");
                ftp.Type("textUser", FtpServerFixture.User);
                ftp.Type("textPass", "wrong");
                ftp.Click("btnConnect");
                // The message carries the server's refusal. Contains is used because the full text
                // comes from the server.
                Assert.Contains(ftp.Messages, m => m.Contains("Authentication failed"));
                Assert.True(ftp.Get<System.Windows.Forms.Button>("btnConnect").Enabled);
                Assert.False(ftp.Get<System.Windows.Forms.Button>("btnDisconnect").Enabled);
            }
        }
    }
}
