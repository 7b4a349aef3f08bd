/*
 * Sends one email over SSL-enabled SMTP, with the server and port read from an INI file section
 * chosen by the sender's mail domain. The full constructor stores the credentials, recipients,
 * attachment paths, body and subject, then calls SendEmail, so building the object sends the
 * message. SendEmail maps the domain to a section, fills the MailMessage and sends it. Bad
 * recipients or attachments are printed and skipped; address, format and SMTP failures set the
 * exit code to 1 and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;


using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Runtime.InteropServices;

namespace Email_System
{
    /// <summary>
    /// AutoDual exposes the public members to COM clients through a dual interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class Email
    {
        public string SenderEmail { get; set; }
        public string SenderEmailpassword { get; set; }
        public String Server { get; set; }
        public string SenderEmailID { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsBodyHtml { get; set; }
        public int Port { get; set; }
        public string customername { get; set; }

        public String Domain;
        /// <summary>
        /// This is created once per instance and never cleared, so recipients and attachments added
        /// by SendEmail accumulate if it runs more than once on the same object.
        /// </summary>
        MailMessage mail = new MailMessage();
        public List<string> EmailBody { get; set; }
        string[] mailids;
        string[] files;


        private IniFile file = null;
        /// <summary>
        /// The field is static, so each full construction overwrites it for all instances.
        /// </summary>
        static string path = "";




        /// <summary>
        /// SendEmail runs as the last step, so any exception it rethrows escapes from this
        /// constructor. SenderEmailID is used both as the From address and as the login user.
        /// </summary>
        public Email(string EmailID, string EmailPass, string[] ToMailAddress, string[] pfile, string Ebody, string subject, String pdomain, string portpathfile)
        {

            path = portpathfile + "/EmailPortNoCofig.ini";
            file = new IniFile(path);

            SenderEmailpassword = EmailPass;
            SenderEmail = "";
            Server = "";
            SenderEmailID = EmailID;
            Subject = subject;
            Body = "";
            IsBodyHtml = true;
            customername = "";
            Domain = pdomain;

            mailids = ToMailAddress;
            files = pfile;
            EmailBody = new List<string>();
            EmailBody.Add(Ebody);
            SendEmail();
        }

        public Email()
        {
            SenderEmailpassword = "";
            SenderEmail = "";
            Server = "";
            SenderEmailID = "";
            Subject = "";
            Body = "";
            IsBodyHtml = true;
            EmailBody = new List<string>();
        }

        public String SendEmail()
        {
            try
            {
                //Set the SMTP server to be used
                if (Domain.Length != 0)
                {
                    // Upper-casing makes the match case-insensitive, so "Gmail.com" reads the
                    // gmail section. Both Yahoo domains share the yahoo section, and an unlisted
                    // domain leaves Server and Port as they were.
                    switch (Domain.ToUpper())
                    {
                        case "GMAIL.COM":
                            Server = file.IniReadValue("SmtpServer", "gmail");
                            // A port value that is not numeric makes Convert.ToInt32 throw
                            // FormatException, which the handler below reports and rethrows.
                            Port = Convert.ToInt32(file.IniReadValue("Port", "gmail"));
                            break;
                        case "YAHOO.COM":
                            Server = file.IniReadValue("SmtpServer", "yahoo");
                            Port = Convert.ToInt32(file.IniReadValue("Port", "yahoo"));
                            break;
                        case "YAHOO.CO.IN":
                            Server = file.IniReadValue("SmtpServer", "yahoo");
                            Port = Convert.ToInt32(file.IniReadValue("Port", "yahoo"));
                            break;
                        case "HOTMAIL.COM":
                            Server = file.IniReadValue("SmtpServer", "hotmail");
                            Port = Convert.ToInt32(file.IniReadValue("Port", "hotmail"));
                            break;
                        case "REDIFFMAIL.COM":
                            Server = file.IniReadValue("SmtpServer", "rediffmail");
                            Port = Convert.ToInt32(file.IniReadValue("Port", "rediffmail"));
                            break;
                    }
                }
                mail.From = new MailAddress(SenderEmailID);
                mail.Subject = Subject;
                mail.IsBodyHtml = IsBodyHtml;
                foreach (string toaddress in mailids)
                {
                    try
                    {
                        // An address that MailAddress rejects is printed and skipped, so the
                        // message still goes to the remaining recipients.
                        mail.To.Add(new MailAddress(toaddress));
                    }
                    catch (Exception ae)
                    {
                        Console.WriteLine(ae.Message);
                    }
                }
                foreach (string toadd1 in files)
                {
                    try
                    {
                        // Each entry is opened as a file path; one that cannot be opened is
                        // printed and skipped rather than stopping the send.
                        mail.Attachments.Add(new Attachment(toadd1));
                    }
                    catch (Exception ae)
                    {
                        Console.WriteLine(ae.Message);
                    }
                }
                // Each pass replaces mail.Body, so only the last entry is sent: with ["a", "b"]
                // the body is "b".
                foreach (string body in EmailBody)
                {
                    mail.Body = body.ToString();
                }
                SmtpClient smtp = new SmtpClient(Server);
                smtp.Port = Port;
                smtp.EnableSsl = true;
                smtp.Credentials = new NetworkCredential(SenderEmailID, SenderEmailpassword);
                smtp.Send(mail);
            }
            catch (ArgumentException e)
            {
                Console.WriteLine("You must type from and to e-mail addresses\n" + e.Message);
                // Every handler sets exit code 1 and then rethrows, so the caller still gets the
                // original exception.
                Environment.ExitCode = 1;
                throw;
            }
            catch (FormatException fe)
            {
                Console.WriteLine("You must provide valid from and to e-mail addresses\n"
                                        + fe.Message, "Invalid input");
                Environment.ExitCode = 1;
                throw;
            }
            catch (InvalidOperationException ioe)
            {
                Console.WriteLine(ioe.Message);
                Environment.ExitCode = 1;
                throw;
            }
            catch (SmtpFailedRecipientException sfre)
            {
                Console.WriteLine("Failed Recipient " + sfre.Message);
                Environment.ExitCode = 1;
                throw;
            }
            catch (SmtpException se)
            {
                Exception baseException = se.GetBaseException();
                Console.WriteLine("Could not send message: Problem sending message\n" + se.Message);
                Environment.ExitCode = 1;
                throw;
            }
            // This line is reached only after a successful send, because every failure leaves
            // through the rethrows above.
            return "";
        }


    }
}
