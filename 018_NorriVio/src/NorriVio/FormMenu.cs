/*
 * A menu form whose three buttons each start one integration. The first fills a GalleDor object
 * with an endpoint, key values, ornament details and an image path, sends them, and shows the
 * fields read back from it. The second runs two tag print methods on one RFIDTagIt. The third
 * opens a Bluetooth device picker. The handlers share no state, and each click builds its own
 * objects.
 */
using System;
using System.Windows.Forms;

namespace NorriVio
{
    public partial class FormMenu : Form
    {
        public FormMenu()
        {
            // This creates the buttons and attaches their Click handlers, so it must run before
            // the form is shown.
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {

            // A new GalleDor is built on every click, so no result from an earlier send carries
            // over.
            GalleDor OL = new GalleDor();
            OL.APIKey = "YOUR_API_KEY";
            OL.APIValue = "YOUR_API_VALUE";
            OL.GalleDorBaseURL = "http://testapi.olockr.in";
            // The value starts with a comma and has no outer braces, so it holds a run of JSON
            // members rather than a complete object.
            OL.OrnamentString = ",    \"id\": \"NS0012\",    \"name\": \"Necklace\",    \"grosswt\": \"25.500\",    \"metaldetails\": [    {        \"wt\": \"21.000\",        \"unitofwt\": \"gms\",        \"type\": \"Gold\",        \"purity\": \"22k\"    },    {        \"wt\": \"2.000\",        \"unitofwt\": \"gms\",        \"type\": \"Gold\",        \"purity\": \"18k\"    }    ],    \"hallmarked\": \"yes\",  \"stonedetails\": [    {      \"name\": \"Ruby\",      \"properties\": \"colour : red\",      \"wt\": \"2.000\",      \"unitofwt\": \"gms\",      \"stonecnt\": \"3\",      \"certified\": \"yes\",      \"cert_by\": \"IGI, Mumbai\",      \"cert_no\": \"STONE00001\",      \"cert_dt\": \"2016-03-16\"    },     {      \"name\": \"Diamonds\",      \"properties\": \"colour : white, cut : Excellent, clarity : vvs2\",      \"wt\": \"2.500\",      \"unitofwt\": \"cts\",      \"stonecnt\": \"0\",      \"certified\": \"no\",      \"cert_by\": \"\",      \"cert_no\": \"\",      \"cert_dt\": \"\"    }  ],    \"decovativeitem\": [    {        \"name\": \"thread\",        \"wt\": \"2.000\",        \"unitofwt\": \"gms\"    }    ],    \"jewellerycertificatedetails\": [    {        \"certified\": \"yes\",        \"number\": \"IGIM00001\",        \"dt\": \"2016-04-25\",        \"by\": \"IGI, Mumbai, IN\"    }    ],    \"inv_no\": \"INV#12345\",    \"inv_dt\": \"2017-03-15\",    \"inv_itemsrno\": \"1\",    \"cust_name\": \"Customer Name here\",    \"cust_email\": \"customer@mail.example\",    \"cust_mobile\": \"9876543210\",    \"inv_amt\": \"10000\",    \"insurance\": \"10000\"";
            OL.OrnamentImagePath = "C:\\Users\\Public\\Pictures\\Sample Pictures\\Tulips.jpg";
            // All properties above must be set before this call, because the values shown next are
            // read from the object after it returns.
            OL.GalleDorSendOrnamentDetails();
            MessageBox.Show("RetVal : " + OL.RetVal +" , oid: "+ OL.oid +",  Policy : " + OL.policy + " , url: " + OL.url + ", ReturnString: " + OL.ReturnString);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            RFIDTagIt RT = new RFIDTagIt();

            // The two print methods run in this order on the same instance.
            RT.TagItPrintTagsT2();
            RT.TagItPrintTagsT18();
        }

        private void RFIDIRIS_Click(object sender, EventArgs e)
        {
            {
                InTheHand.Net.Sockets.BluetoothClient bthClient = new InTheHand.Net.Sockets.BluetoothClient();
                InTheHand.Windows.Forms.SelectBluetoothDeviceDialog foo = new InTheHand.Windows.Forms.SelectBluetoothDeviceDialog();
                // ShowDialog blocks this handler until the user closes the Bluetooth device
                // picker.
                foo.ShowDialog();
            }
        }
    }
}
