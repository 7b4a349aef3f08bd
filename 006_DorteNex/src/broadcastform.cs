using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace DorteNex
{
    /// <summary>
    /// What BroadCastApi.BroadCastMsg hands to the broadcast window before it opens it.
    /// </summary>
    public class GlobalData1
    {
        /// <summary>
        /// These members are static, so only one message's settings exist at a time; they must be
        /// set before each window opens.
        /// </summary>
        public static int BrodcastId { get; set; }
        public static string ConnSTR { get; set; }
        public static string BrodUrl { get; set; }
        public static string BrodCastJson { get; set; }
        public static string Debug { get; set; }
        public static int GCustomerCode { get; set; }
        public static int GCompanyCode { get; set; }
        public static int GRoleCode { get; set; }
    }

    /// <summary>
    /// Shows the broadcast message GlobalData1.BrodcastId from BroadcastDetailsTable: its title,
    /// text and link. "Mark as read" sets AllowToMarkAsRead to 'Y', so BroadCastMsg does not show
    /// the message again.
    /// </summary>
    public class broadcastform : Form
    {
        private readonly TextBox txtMessage = new TextBox();
        private readonly Button btnLink = new Button();
        private readonly Button btnRead = new Button();
        private string urlLink = "";

        public broadcastform()
        {
            Text = "Message";
            ClientSize = new Size(480, 300);
            StartPosition = FormStartPosition.CenterScreen;
            txtMessage.Multiline = true;
            txtMessage.ReadOnly = true;
            txtMessage.ScrollBars = ScrollBars.Vertical;
            txtMessage.SetBounds(10, 10, 460, 240);
            btnLink.SetBounds(10, 260, 220, 30);
            btnLink.Visible = false;
            // Process.Start hands the link to the shell, which opens it with the default program
            // (a browser for a web address).
            btnLink.Click += (s, e) => Process.Start(urlLink);
            btnRead.Text = "Mark as read";
            btnRead.SetBounds(350, 260, 120, 30);
            btnRead.Click += btnRead_Click;
            Controls.AddRange(new Control[] { txtMessage, btnLink, btnRead });
            Load += broadcastform_Load;
        }

        private void broadcastform_Load(object sender, EventArgs e)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(GlobalData1.ConnSTR))
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT MsgTitle, MsgDescription, UrlLink, UrlButtonText FROM BroadcastDetailsTable WHERE Id=@Id;", con);
                    cmd.Parameters.AddWithValue("@Id", GlobalData1.BrodcastId);
                    con.Open();
                    using (MySqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // Without a matching row the window keeps its defaults: the title
                        // "Message", empty text and no link button.
                        if (rdr.Read())
                        {
                            Text = rdr.GetString("MsgTitle");
                            txtMessage.Text = rdr.GetString("MsgDescription");
                            // A NULL in any of the four columns throws, and the catch leaves the
                            // window filled only as far as it got.
                            urlLink = rdr.GetString("UrlLink");
                            btnLink.Text = rdr.GetString("UrlButtonText");
                            // The link button appears only when UrlLink is not empty.
                            btnLink.Visible = urlLink != "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are silent unless Debug is exactly "Y".
                if (GlobalData1.Debug == "Y")
                {
                    MessageBox.Show("BroadCast Window Load : Exception  :" + ex);
                }
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(GlobalData1.ConnSTR))
                {
                    // Only this message's row is marked; no other row is touched.
                    MySqlCommand cmd = new MySqlCommand("UPDATE BroadcastDetailsTable SET AllowToMarkAsRead='Y' WHERE Id=@Id;", con);
                    cmd.Parameters.AddWithValue("@Id", GlobalData1.BrodcastId);
                    con.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                if (GlobalData1.Debug == "Y")
                {
                    MessageBox.Show("BroadCast Mark As Read : Exception  :" + ex);
                }
            }
            // Closes whether or not the update worked; if it failed, the flag stays unset.
            Close();
        }
    }
}
