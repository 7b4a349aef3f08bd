/*
 * Sends mail through the real StartEmailSystem code to a local SMTP server and then reads the
 * delivered messages from that server's mail folder. The shared fixture makes a one-day
 * self-signed certificate with openssl and picks a free loopback port. It then starts the Python
 * server with that certificate and the sender login, and writes a copy of the port config that
 * points at the loopback address and that port. Each test instance clears the mail folder and
 * Environment.ExitCode first, because both outlive a single test. Send sets PortFilePath to the
 * fixture folder so the rewritten config is the one read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Email_System;
using Xunit;

namespace FrontEnd.Tests
{
    /// <summary>
    /// The local SMTP server (Data/EmailSystem/smtp_server.py, STARTTLS with a certificate made here)
    /// and a copy of EmailPortNoCofig.ini whose servers are 127.0.0.1. Mono is told to trust only
    /// that certificate, for this test run (ServicePointManager, which Mono's SmtpClient asks).
    /// </summary>
    public sealed class SmtpServerFixture : IDisposable
    {
        /// <summary>
        /// A unique folder per fixture keeps certificates, config and mail from different runs
        /// apart.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "smtp" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Send checks that this folder exists before reading it, so it can be absent until
        /// something is delivered.
        /// </summary>
        public string MailDir => Path.Combine(Folder, "mail", "new");
        readonly Process server;

        public SmtpServerFixture()
        {
            Directory.CreateDirectory(Folder);
            // Run sets the working directory to Folder, so key.pem and cert.pem land there;
            // WaitForExit makes sure cert.pem exists before the next line loads it.
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -keyout key.pem -out cert.pem").WaitForExit();
            string thumbprint = new X509Certificate2(Path.Combine(Folder, "cert.pem")).GetCertHashString();
            // Accepts a chain that is valid in the usual way, or exactly this self-signed
            // certificate, matched by its hash string. The callback is process-wide, which is why
            // Dispose resets it.
            ServicePointManager.ServerCertificateValidationCallback = (s, cert, chain, errors) => errors == SslPolicyErrors.None || cert.GetCertHashString() == thumbprint;
            // Binding to port 0 lets the OS choose a free port; the listener is stopped again so
            // the Python server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EmailSystem", "smtp_server.py");
            // -u makes Python's output unbuffered, so the "listening" line arrives at once. The
            // arguments are the port, certificate, key, mail folder and the one login the server
            // accepts.
            server = Run("/usr/bin/python3", $"-u {script} {port} cert.pem key.pem mail sender@gmail.com secret");
            // Blocks until the server prints its first line, so no test connects before it
            // listens.
            Assert.StartsWith("listening", server.StandardOutput.ReadLine());
            File.WriteAllLines(Path.Combine(Folder, "EmailPortNoCofig.ini"),
                File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmailPortNoCofig.ini"))
                    .Select(l => l.Contains("=smtp") ? l.Split('=')[0] + "=127.0.0.1" : l.Contains("=587") ? l.Split('=')[0] + "=" + port : l));
        }

        /// <summary>
        /// Output is redirected so the constructor can read the server's first line.
        /// </summary>
        Process Run(string file, string arguments) => Process.Start(new ProcessStartInfo(file, arguments)
        { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });

        public void Dispose()
        {
            ServicePointManager.ServerCertificateValidationCallback = null;
            server.Kill();
            Directory.Delete(Folder, true);
        }
    }

    public class EmailSystemTests : IClassFixture<SmtpServerFixture>
    {
        readonly SmtpServerFixture smtp;

        public EmailSystemTests(SmtpServerFixture smtp)
        {
            this.smtp = smtp;
            // A failed send sets the process-wide exit code to 1, so it is put back to 0 before
            // each test.
            Environment.ExitCode = 0;
            // Emptying the folder lets tests use Single and Empty on what Send returns.
            if (Directory.Exists(smtp.MailDir))
                foreach (string file in Directory.GetFiles(smtp.MailDir))
                    File.Delete(file);
        }

        /// <summary>
        /// Returns the text of every message now in the mail folder, which is only this test's
        /// deliveries because the constructor cleared it.
        /// </summary>
        string[] Send(string receivers, string attachments, string password = "secret")
        {
            new StartEmailSystem
            {
                SenderEmailId = "sender@gmail.com", SenderPassword = password, ReceiverEmailIds = receivers,
                AttachmentFilePath = attachments, EmailSubject = "Invoice 42", EmailBody = "<b>Please find the invoice.</b>", PortFilePath = smtp.Folder
            }.AllOperation();
            return Directory.Exists(smtp.MailDir) ? Directory.GetFiles(smtp.MailDir).Select(File.ReadAllText).ToArray() : new string[0];
        }

        [Fact]
        public void AllOperationMailsTheAttachmentToEveryReceiver()
        {
            string attachment = Path.Combine(smtp.Folder, "invoice.txt");
            File.WriteAllText(attachment, "total 100");
            // Both receivers produce one stored message, which lists both addresses in its
            // X-RcptTo header.
            string message = Send("a@example.com,b@example.com", attachment).Single();
            Assert.Contains("X-RcptTo: a@example.com, b@example.com", message);
            Assert.Contains("Subject: Invoice 42", message);
            Assert.Contains("content-type: text/html", message);
            Assert.Contains("<b>Please find the invoice.</b>", message);
            Assert.Contains("filename=invoice.txt", message);
            // The attachment body must appear base64-encoded in the message.
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(attachment)), message);
            Assert.Equal(0, Environment.ExitCode);
        }

        [Fact]
        public void MissingAttachmentIsSkippedButNoReceiverOrWrongPasswordSendsNothing()
        {
            // A path to a file that does not exist still sends the mail, just without an
            // attachment part, and the exit code stays 0.
            Assert.DoesNotContain("filename=", Send("a@example.com", Path.Combine(smtp.Folder, "missing.pdf")).Single());
            Assert.Equal(0, Environment.ExitCode);
            // Removes that message so the later Empty checks see only what the failing sends
            // deliver.
            File.Delete(Directory.GetFiles(smtp.MailDir).Single());

            string[] sent = null;
            // With no receivers, the server's 503 reply is the one text that MessageBoxes.Answer
            // collects, nothing is stored, and the exit code becomes 1.
            Assert.StartsWith("503 Error: need RCPT command", Assert.Single(MessageBoxes.Answer(DialogResult.OK, () => sent = Send("", ""))));
            Assert.Empty(sent);
            Assert.Equal(1, Environment.ExitCode);
            // Reset so the wrong-password case is checked from 0.
            Environment.ExitCode = 0;
            // A wrong password gets the server's 535 reply, and again nothing is stored and the
            // exit code is 1.
            Assert.StartsWith("535 5.7.8 Authentication credentials invalid", Assert.Single(MessageBoxes.Answer(DialogResult.OK, () => sent = Send("a@example.com", "", "wrong"))));
            Assert.Empty(sent);
            Assert.Equal(1, Environment.ExitCode);
            Environment.ExitCode = 0;
        }
    }
}
