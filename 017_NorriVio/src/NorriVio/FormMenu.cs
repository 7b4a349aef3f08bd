/*
 * Menu form for testing integrations by hand: each button builds fresh objects for one service,
 * fills in fixed sample values and calls it, and the GalleDor tests show the result fields in a
 * message box. Handlers share no state, so the buttons can be clicked in any order. The other
 * buttons hand off to an RFID tag printer, a Bluetooth device picker or an FTP form.
 */
using System;
using System.Windows.Forms;

using Tve.AcmeIce.Tagit;
using InTheHand.Net;
using InTheHand.Net.Sockets;
using InTheHand.Windows.Forms;
using FtpUploadDownloader;

namespace NorriVio
{
    public partial class FormMenu : Form
    {
        public FormMenu()
        {
            // Creates the buttons and wires their Click events to the handlers below, so it must
            // run before the form is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Test of ornament registration. The same GalleDor object sends the same details three
        /// times, and each MessageBox shows the fields as that call left them.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // A new instance per click, so results of an earlier click never carry over.
            GalleDor galleDor = new GalleDor();

            //Common
            galleDor.APIKey = "YOUR_API_KEY";
            galleDor.APIValue = "YOUR_API_VALUE";
            // Only the base URL comes from settings; the key and value above are fixed literals.
            galleDor.GalleDorBaseURL = Properties.Settings.Default.GalleDorBaseURL;

            //Additional
            galleDor.OrnamentString = @",    ""id"": ""NS0012"",    ""name"": ""Necklace"",    ""grosswt"": ""25.500"",    ""metaldetails"": [    {        ""wt"": ""21.000"",        ""unitofwt"": ""gms"",        ""type"": ""Gold"",        ""purity"": ""22k""    },    {        ""wt"": ""2.000"",        ""unitofwt"": ""gms"",        ""type"": ""Gold"",        ""purity"": ""18k""    }    ],    ""hallmarked"": ""yes"",  ""stonedetails"": [    {      ""name"": ""Ruby"",      ""properties"": ""colour : red"",      ""wt"": ""2.000"",      ""unitofwt"": ""gms"",      ""stonecnt"": ""3"",      ""certified"": ""yes"",      ""cert_by"": ""IGI, Mumbai"",      ""cert_no"": ""STONE00001"",      ""cert_dt"": ""2016-03-16""    },     {      ""name"": ""Diamonds"",      ""properties"": ""colour : white, cut : Excellent, clarity : vvs2"",      ""wt"": ""2.500"",      ""unitofwt"": ""cts"",      ""stonecnt"": ""0"",      ""certified"": ""no"",      ""cert_by"": """",      ""cert_no"": """",      ""cert_dt"": """"    }  ],    ""decovativeitem"": [    {        ""name"": ""thread"",        ""wt"": ""2.000"",        ""unitofwt"": ""gms""    }    ],    ""jewellerycertificatedetails"": [    {        ""certified"": ""yes"",        ""number"": ""IGIM00001"",        ""dt"": ""2016-04-25"",        ""by"": ""IGI, Mumbai, IN""    }    ],    ""inv_no"": ""INV#12345"",    ""inv_dt"": ""2018-10-22"",    ""inv_itemsrno"": ""1"",    ""cust_name"": ""Customer Name here"",    ""cust_email"": ""customer@email.com"",    ""cust_mobile"": ""9876543210"",    ""inv_amt"": ""10000"",    ""insurance"": ""10000""";
            // A local image file is attached to the ornament, so this path has to exist on the
            // test machine (C:\Users\Public\Pictures\Sample Pictures\Tulips.jpg on Windows).
            galleDor.OrnamentImagePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPictures), "Sample Pictures", "Tulips.jpg");


            // The ornament string set above opens with a comma and has no enclosing braces, so it
            // is a run of JSON members rather than a complete object.
            galleDor.GalleDorSendOrnamentDetails();
            MessageBox.Show("RetVal : " + galleDor.RetVal + " , oid: " + galleDor.oid + ",  Policy : " + galleDor.policy + " , url: " + galleDor.url + ", ReturnString: " + galleDor.ReturnString);

            galleDor.GalleDorSendOrnamentDetails();
            MessageBox.Show("RetVal : " + galleDor.RetVal + " , oid: " + galleDor.oid + ",  Policy : " + galleDor.policy + " , url: " + galleDor.url + ", ReturnString: " + galleDor.ReturnString);

            galleDor.GalleDorSendOrnamentDetails();
            MessageBox.Show("RetVal : " + galleDor.RetVal + " , oid: " + galleDor.oid + ",  Policy : " + galleDor.policy + " , url: " + galleDor.url + ", ReturnString: " + galleDor.ReturnString);





        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Only dataToPrint is set before printing; both print calls below read the same value.
            RFIDTagIt rR = new RFIDTagIt();

            //Common

            //Additional
            rR.dataToPrint = "abcd";
            // T2 runs before T18, one after the other on the same object.
            rR.TagItPrintTagsT2();
            rR.TagItPrintTagsT18();
        }

        private void RFIDIRIS_Click(object sender, EventArgs e)
        {
            BluetoothClient bC1 = new BluetoothClient();
            SelectBluetoothDeviceDialog dBD = new SelectBluetoothDeviceDialog();
            // ShowDialog blocks until the picker closes; the chosen device is not read back here.
            dBD.ShowDialog();
        }

        private void ButtonFtp_Click(object sender, EventArgs e)
        {
            FtpForm fF = new FtpForm();
            // Modal, so the menu stays blocked until the FTP form closes.
            fF.ShowDialog();
        }

        /// <summary>
        /// Every parameter for this request is carried in the query string of GalleDorBaseURL. Some
        /// values hold spaces and slashes without URL encoding.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // Unlike the ornament test, no APIKey or APIValue is set; the whole request lives in
            // the URL.
            GalleDor galleDor = new GalleDor();

            //Common
            galleDor.GalleDorBaseURL = Properties.Settings.Default.KatariaServer + "/app/api/cmaster?merchant_id=YOUR_MERCHANT_ID&invoice_no=xxINV-001&invoice_date=18/07/2019&insured_name=Test Customer&insured_mobile=0000000000&insured_email=NA&insured_add=Sample Town&type_of_base=1&weights=8.12&coverage_value=25582.12&premium=0.001&premium_show=Yes&item_desc=BABY BRACELET";

            //Additional
            galleDor.SyretiaSendOrnamentDetails();
            // Only RetVal and ReturnString are shown, not oid, policy or url.
            MessageBox.Show("RetVal : " + galleDor.RetVal + " ,  ReturnString: " + galleDor.ReturnString);


        }

        /// <summary>
        /// Kept because the designer wires label1.Click to this method; deleting it without
        /// removing that hookup stops the form compiling.
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {

        }

        
    }
}
