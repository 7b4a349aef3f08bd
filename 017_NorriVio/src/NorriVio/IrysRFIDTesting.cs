/*
 * Windows Forms test screen for a Bluetooth RFID reader. Pairing picks a device in a dialog,
 * writes its address into txtDevMACID with a colon between each pair of characters, and enables
 * the scan, battery and clear buttons. The scan, stop and clear handlers each build a fresh
 * EPC2tags object, so the address text box is the only state they share. The battery handler gets
 * a reader for that address from RfidFactory and colours a label by the reported percentage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Net.Sockets;


using System.Data.SqlTypes;






using EPCG2;
using InTheHand.Net.Bluetooth;

using InTheHand.Net.Sockets;
using InTheHand.Windows.Forms;
using InTheHand.Net;


using WinSCP;

using Fensanix;

using System.Web.Script.Serialization;




namespace NorriVio
{
    public partial class IrysRFIDTesting : Form
    {
        public IrysRFIDTesting()
        {
            InitializeComponent();
        }



        #region Methods

        #endregion

        #region Events 
        #region Events-Connectivity

        private void cmdPair_Click(object sender, EventArgs e)
        {
            string btAddr = "";
            string btAddrFmt = "";

            var client = new BluetoothClient();

            var dlg = new SelectBluetoothDeviceDialog();
            // Cancelling the dialog shows a message and returns, leaving the address box and
            // button states as they were.
            if (dlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
            {
                MessageBox.Show("No device selected.Bluetooth Device Pairing");
                return;
            }
            else
            {
                BluetoothDeviceInfo device = dlg.SelectedDevice;
                btAddr = device.DeviceAddress.ToString();

                //After the actual MAC address we get 12 character MAC address, insert a colon after every 2 character                
                for (int i = 0; i <= btAddr.Length - 2; i = i + 2)
                {
                    // Steps two characters at a time and adds a colon after every pair but the
                    // last, so "0011AABBCCDD" becomes "00:11:AA:BB:CC:DD".
                    if (i != btAddr.Length - 2)
                        btAddrFmt = btAddrFmt + btAddr.Substring(i, 2) + ":";
                    else
                    {
                        btAddrFmt = btAddrFmt + btAddr.Substring(i, 2);
                    }
                }
                txtDevMACID.Text = btAddrFmt;                
                // These buttons stay disabled until a device has been chosen, because they all use
                // the address in txtDevMACID.
                cmdStartScan.Enabled = true;
                cmdBatteryLife.Enabled = true;                
                cmdClear.Enabled = true;
            }
        }


        #endregion




        private void IrysRFIDTesting_Load(object sender, EventArgs e)
        {

        }

        private void txtDevMACID_TextChanged(object sender, EventArgs e)
        {

        }

        private void cmdStartScan_Click(object sender, EventArgs e)
        {



            this.lblMessages.Text = "";
            this.lblMessages.Refresh();
            this.lblMessages.ForeColor = Color.DarkBlue;
            this.lblMessages.Text = "Communicating with the device. Please wait...";
            this.lblMessages.Refresh();
            Cursor.Current = Cursors.WaitCursor;

            



            this.cmdStopScan.Enabled = true;

            // Tests the reader, then disconnects and clears it within this same click, using the
            // formatted address as the port.
            EPC2tags irysRFIDReader = new EPC2tags();            
            irysRFIDReader.PortNoTmp = txtDevMACID.Text;
            irysRFIDReader.TestReader();
            irysRFIDReader.Disconnect();
            irysRFIDReader.ClearData();


        }

        private void cmdStopScan_Click(object sender, EventArgs e)
        {
            EPC2tags irysRFIDReader = new EPC2tags();
            irysRFIDReader.PortNo = txtDevMACID.Text;
            irysRFIDReader.StopScan();
            // Start stays disabled after a stop until Clear turns it back on.
            this.cmdStartScan.Enabled = false;
            this.cmdClear.Enabled = true;
        }

        private void cmdClear_Click(object sender, EventArgs e)
        {
            EPC2tags irysRFIDReader = new EPC2tags();
            irysRFIDReader.ClearData();
            // Puts the buttons back into the ready-to-scan state.
            this.cmdStopScan.Enabled = false;
            this.cmdStartScan.Enabled = true;
        }



        private void cmdBatteryLife_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            RfidReader rdr = RfidFactory.getInstance().getRfidReader(ReaderMake.Dotr_bluetooth, txtDevMACID.Text);

            // The 15 to 25 branch is tested first, so 15 and 25 show orange; 10 shows red and 40
            // shows green.
            if (rdr.getBatteryLife() >= 15 && rdr.getBatteryLife() <= 25)
            {
                lblBatteryLife.BackColor = Color.DarkOrange;
            }
            else if (rdr.getBatteryLife() <= 15)
            {
                lblBatteryLife.BackColor = Color.DarkRed;
            }
            else if (rdr.getBatteryLife() >= 25)
            {
                lblBatteryLife.BackColor = Color.DarkGreen;
            }

            // Shows the percentage with a suffix, for example "40 %".
            lblBatteryLife.Text = rdr.getBatteryLife().ToString() + " %";
            Cursor.Current = Cursors.Default;
        }

        #endregion
    }
}
