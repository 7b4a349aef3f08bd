/*
 * Drives StartFtpUploaderDownloader against a real pyftpdlib server on loopback, and checks its
 * return values against the files in the server's root folder. LocalFtpServer picks a free port,
 * starts python3 and polls until the port accepts connections; one server is shared by all tests
 * in the class. Each test gets its own local folder and a new client object. Quiet runs each call
 * while a WinForms timer closes modal forms and can record their captions, so calls that show
 * message boxes don't block. The TLS test runs the uploader in a separate mono process through a
 * host program and gives it a private certificate trust store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FtpUploadDownloader;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>A local pyftpdlib server (user "ftpuser", password "secret") sharing a temp folder.</summary>
    public sealed class LocalFtpServer : IDisposable
    {
        /// <summary>
        /// The server serves this folder (-d), and tests read it directly to see what reached the
        /// server.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        public int Port;
        readonly Process process;

        /// <summary>
        /// -w allows writes; the port and folder fill {0} and {1} through string.Format.
        /// </summary>
        public LocalFtpServer() : this("-m pyftpdlib -i 127.0.0.1 -p {0} -w -u ftpuser -P secret -d {1}")
        {
        }

        /// <summary>Starts python3 with these arguments, {0} being the port and {1} the folder.</summary>
        internal LocalFtpServer(string arguments)
        {
            Directory.CreateDirectory(Root);
            // FtpOperations reads the port with Convert.ToInt16, so it must stay below 32768.
            for (Port = new Random().Next(20000, 32000); ; Port++)
                try { var probe = new TcpListener(IPAddress.Loopback, Port); probe.Start(); probe.Stop(); break; }
                catch (SocketException) { }
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format(arguments, Port, Root))
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // The empty handler plus BeginErrorReadLine keep reading stderr, so a full pipe can't
            // stall the server.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Tries a TCP connect up to 100 times, sleeping 100 ms after each failed try (about 10
            // s in all), and returns on the first success.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                try { using (new TcpClient("127.0.0.1", Port)) return; } catch (SocketException) { }
            throw new Exception("pyftpdlib did not start");
        }

        public void Dispose()
        {
            // Waiting for exit lets the process release the folder before it is deleted.
            process.Kill();
            process.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    public class FtpUploadDownloaderTests : IClassFixture<LocalFtpServer>
    {
        readonly LocalFtpServer server;
        readonly StartFtpUploaderDownloader ftp;
        /// <summary>
        /// Each test instance has its own folder of local files.
        /// </summary>
        readonly string local = Path.Combine(Path.GetTempPath(), "ftplocal-" + Guid.NewGuid().ToString("N"));

        public FtpUploadDownloaderTests(LocalFtpServer server)
        {
            this.server = server;
            Directory.CreateDirectory(local);
            // UseCredentials is true so the client logs in with this user, and Port is passed as a
            // string.
            ftp = new StartFtpUploaderDownloader
            {
                FtpServerIp = "127.0.0.1", Port = server.Port.ToString(),
                FtpServerUsername = "ftpuser", FtpServerPassword = "secret", UseCredentials = true
            };
        }

        /// <summary>Runs the call, closing (and recording the caption of) each message box it shows.</summary>
        static T Quiet<T>(Func<T> call, List<string> shown = null)
        {
            // A WinForms timer ticks through the message loop that a modal dialog runs, so ticks
            // still fire while call is blocked inside a message box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // OpenForms is copied to a list first, because closing a form changes the
                    // collection being walked.
                    foreach (Form form in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                        if (!form.InvokeRequired && form.Modal)
                        {
                            shown?.Add(form.Text);
                            form.Close();
                        }
                };
                timer.Start();
                return call();
            }
        }

        string LocalFile(string name, string text)
        {
            string path = Path.Combine(local, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void UploadPutsTheFileInTheOperationPathWhereListAndSizeFindIt()
        {
            // Creates the target folder for OperationPath, since the upload only puts the file
            // into it.
            Directory.CreateDirectory(Path.Combine(server.Root, "up"));
            ftp.OperationPath = "up";
            Assert.True(Quiet(() => ftp.UploadFile(LocalFile("a.txt", "hello ftp"))));
            Assert.Equal("hello ftp", File.ReadAllText(Path.Combine(server.Root, "up", "a.txt")));

            // CollectFiles, GetFileNameAtIndex and GetFilesDetailList all look at the
            // OperationPath folder, which holds just a.txt.
            Assert.Equal(1, Quiet(() => ftp.CollectFiles(false)));
            Assert.Equal("a.txt", Quiet(() => ftp.GetFileNameAtIndex(0, false)));
            Assert.Contains("a.txt", Quiet(() => ftp.GetFilesDetailList())[0]);
            // 9 is the length in bytes of "hello ftp".
            Assert.Equal(9L, Quiet(() => ftp.GetFileSize("up/a.txt")));

            // Once a listing is known, a file put in place of a deleted one is reported as new.
            Quiet(() => ftp.GetNewandUpdatedFiles());
            // Once a.txt is removed on disk and b.txt is uploaded, the listing differs by one new
            // file, so the count is 1.
            File.Delete(Path.Combine(server.Root, "up", "a.txt"));
            Assert.True(Quiet(() => ftp.UploadFile(LocalFile("b.txt", "next"))));
            Assert.Equal(1, Quiet(() => ftp.GetNewandUpdatedFiles()));
        }

        [Fact]
        public void UploadForImageMakesTheFolderAndDownloadBringsTheFileBack()
        {
            // UploadFileForImage returns 0 on success and creates the "day1" folder on the server.
            Assert.Equal(0, Quiet(() => ftp.UploadFileForImage(LocalFile("img.png", "picture"), "day1")));
            Assert.Equal("picture", File.ReadAllText(Path.Combine(server.Root, "day1", "img.png")));

            string back = Path.Combine(local, "back");
            Directory.CreateDirectory(back);
            // DownloadFile saves the remote file under its own name inside the given local folder.
            Assert.True(Quiet(() => ftp.DownloadFile("day1/img.png", back)));
            Assert.Equal("picture", File.ReadAllText(Path.Combine(back, "img.png")));
        }

        [Fact]
        public void MakeDirRenameAndDeleteChangeTheServerAndFailOnWhatIsNotThere()
        {
            Assert.True(Quiet(() => ftp.MakeDir("docs")));
            Assert.True(Directory.Exists(Path.Combine(server.Root, "docs")));
            // A second MakeDir of an existing folder returns false.
            Assert.False(Quiet(() => ftp.MakeDir("docs")));

            File.WriteAllText(Path.Combine(server.Root, "docs", "old.txt"), "x");
            Assert.True(Quiet(() => ftp.RenameFile("docs/old.txt", "docs/new.txt")));
            Assert.True(File.Exists(Path.Combine(server.Root, "docs", "new.txt")));

            Assert.True(Quiet(() => ftp.DeleteFile("docs/new.txt")));
            Assert.False(File.Exists(Path.Combine(server.Root, "docs", "new.txt")));
            var shown = new List<string>();
            // Deleting a file that is gone returns false and shows exactly one message box.
            Assert.False(Quiet(() => ftp.DeleteFile("docs/new.txt"), shown));
            Assert.Single(shown);
        }

        [Fact]
        public void CheckServerPassesWithTheRightPasswordAndAWrongOneIsReportedAsAFailure()
        {
            Assert.True(Quiet(() => ftp.CheckServerAvailable()));

            // The client object is new for each test, so this password change lasts only for this
            // test.
            ftp.FtpServerPassword = "wrong";
            var shown = new List<string>();
            Assert.False(Quiet(() => ftp.CheckServerAvailable(), shown));
            Assert.False(Quiet(() => ftp.UploadFile(LocalFile("b.txt", "b")), shown));
            // Each failing call shows one box, in call order.
            Assert.Equal(new[] { "Checking connection..", "Error while uploading file." }, shown);
            Assert.False(File.Exists(Path.Combine(server.Root, "b.txt")));
        }

        /// <summary>
        /// Reads stdout to the end before WaitForExit, so a full output pipe can't block the child.
        /// </summary>
        static string Run(string file, string args)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void UseSslUploadsForImageOverFtpWithTls()
        {
            // An FTP server that takes only TLS logins, and a certificate the host's own (Mono) store trusts.
            string dir = Path.Combine(local, "tls"), trust = Path.Combine(dir, ".mono/new-certs/Trust");
            // With XDG_CONFIG_HOME set to dir (see below), this is where the child mono process
            // looks for its user Trust store.
            Directory.CreateDirectory(trust);
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -keyout " + dir + "/key.pem -out " + dir + "/cert.pem");
            // The trusted copy is named by the certificate's OpenSSL subject hash plus ".0"; Trim
            // removes the newline from the openssl output.
            File.Copy(dir + "/cert.pem", Path.Combine(trust, Run("openssl", "x509 -noout -subject_hash -in " + dir + "/cert.pem").Trim() + ".0"));
            // The inline script reads the port, root and certificate folder from sys.argv[1..3],
            // and requires TLS on both control and data connections.
            using (var tls = new LocalFtpServer("-c \"import sys; from pyftpdlib import authorizers, handlers, servers; a = authorizers.DummyAuthorizer(); "
                + "a.add_user('ftpuser', 'secret', sys.argv[2], perm='elradfmw'); h = handlers.TLS_FTPHandler; h.certfile = sys.argv[3] + '/cert.pem'; h.keyfile = sys.argv[3] + '/key.pem'; "
                + "h.authorizer = a; h.tls_control_required = h.tls_data_required = True; servers.FTPServer(('127.0.0.1', int(sys.argv[1])), h).serve_forever()\" {0} {1} " + dir))
            {
                // The host program gets the uploader exe, the class, the method, property
                // assignments as Name=value, and then the method's two arguments: the local file
                // and the folder.
                var start = new ProcessStartInfo("mono", DorteNexHostJobsTests.RepoFile("examples/HostCall/bin/Debug/net48/HostCall.exe") + " " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FtpUploadDownloader.exe")
                    + " FtpUploadDownloader.StartFtpUploaderDownloader UploadFileForImage FtpServerIp=127.0.0.1 Port=" + tls.Port + " FtpServerUsername=ftpuser FtpServerPassword=secret UseCredentials=true UseSSL=true "
                    + LocalFile("img.png", "picture") + " day1") { UseShellExecute = false, RedirectStandardOutput = true };
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = dir;
                start.EnvironmentVariables["HOSTCALL_SECONDS"] = "1";
                using (Process host = Process.Start(start))
                    Assert.Contains("return: 0", host.StandardOutput.ReadToEnd());
                Assert.Equal("picture", File.ReadAllText(Path.Combine(tls.Root, "day1", "img.png")));
            }
        }
    }
}
