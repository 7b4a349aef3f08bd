/*
 * Collects the sender address and password, comma-separated recipients and attachments, subject,
 * body and a port file path through properties. AllOperation then splits the two lists, takes the
 * mail domain from the sender address and passes everything to an Email object. Callers set the
 * properties first and call AllOperation last. InternetConnectionStatus can be called first to
 * check connectivity, and setConsoleWindowVisibility uses two user32 imports to show or hide a
 * window by its title.
 */
using System;
using System.Collections;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;

namespace Email_System
{
    /// <summary>
    /// Mirrors the seven properties of StartEmailSystem, though that class does not declare that it
    /// implements this interface.
    /// </summary>
    internal interface IStartEmailSystem
    {
        String SenderEmailId
        {
            get;
            set;
        }
        String SenderPassword
        {
            get;
            set;
        }
        String ReceiverEmailIds
        {
            get;
            set;
        }
        String AttachmentFilePath
        {
            get;
            set;
        }
        String EmailSubject
        {
            get;
            set;
        }
        String PortFilePath
        {
            get;
            set;
        }
        String EmailBody
        {
            get;
            set;
        }
    }

    /// <summary>
    /// AutoDual makes COM generate a class interface over the public members, so COM clients can
    /// bind to them either early or late.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class StartEmailSystem 
    {
        private Boolean result;
        private String emailid;
        private String password;
        private String subject;
        private String body;
        private String receiveremailids;
        private String attachmentfiles;
        private String PortPath;

        public String SenderEmailId
        {
            get
            {
                return emailid;
            }
            set
            {
                emailid = value;
            }
        }

        public String SenderPassword
        {
            get
            {
                return password;
            }
            set
            {
                password = value;
            }
        }

        public String EmailBody
        {
            get
            {
                return body;
            }
            set
            {
                body = value;
            }
        }

        public String ReceiverEmailIds
        {
            get
            {
                return receiveremailids;
            }
            set
            {
                receiveremailids = value;
            }
        }

        public String AttachmentFilePath
        {
            get
            {
                return attachmentfiles;
            }
            set
            {
                attachmentfiles = value;
            }
        }

        public String EmailSubject
        {
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }

        public String PortFilePath
        {
            get
            {
                return PortPath;
            }
            set
            {
                PortPath = value;
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(String lpClassName, String lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        public StartEmailSystem()
        {
            result = false;
        }

        /// <summary>
        /// Returns 1 without consulting any state.
        /// </summary>
        public int IsCheckRegistered()
        {
            return 1;
        }

        /// <summary>
        /// Makes a live web request through NetConnectionStatus and stores the outcome in result.
        /// It returns 0 when the request succeeds and 5 otherwise.
        /// </summary>
        public int InternetConnectionStatus()
        {
            //--------------------checking Internet Connection ---------------
            NetConnectionStatus ns = new NetConnectionStatus();
            result = ns.ConnectionAvailable();
            if (result)//check internet connection is available or not
                return 0;
            else
                return 5;
        }

        /// <summary>
        /// Any exception in the steps below, such as a property that was never set and is still
        /// null, is shown in a message box instead of reaching the caller.
        /// </summary>
        public void AllOperation()
        {
            try
            {
                Process.GetCurrentProcess().StartInfo.CreateNoWindow = true;
                Process.GetCurrentProcess().Refresh();


                ArrayList cs = new ArrayList();
                ArrayList csmail = new ArrayList();


                Encoding_Decode encrypt = new Encoding_Decode();
                string domain = emailid.Substring(emailid.IndexOf('@') + 1);

                string[] empids = receiveremailids.Split(new char[] { ',' });
                string[] files = attachmentfiles.Split(new char[] { ',' });

                Email email = new Email(emailid, password, empids, files, body, subject, domain, PortPath);//sending email  

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Finds a top-level window by its exact title and calls ShowWindow with 1 to show it or 0
        /// to hide it. If no window matches, nothing happens.
        /// </summary>
        public static void setConsoleWindowVisibility(bool visible, string title)
        {
            IntPtr hWnd = FindWindow(null, title);

            if (!hWnd.Equals(IntPtr.Zero))
            {
                if (visible)
                    ShowWindow(hWnd, 1);
                else
                    ShowWindow(hWnd, 0);
            }
        }

    }
}
