// Stand-in for 32feet.NET's device picker (InTheHand.Windows.Forms.SelectBluetoothDeviceDialog) and the
// device it hands back (InTheHand.Net.Sockets.BluetoothDeviceInfo). There is no radio to discover with:
// the picker lists the devices that the setting BLUETOOTH_DEVICES names (see BluetoothClient.cs).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Sockets
{
    /// <summary>A device found in range.</summary>
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address) { DeviceAddress = address; }

        public BluetoothAddress DeviceAddress { get; }
    }
}

namespace InTheHand.Windows.Forms
{
    /// <summary>Lets the user pick one device; OK with a device chosen sets SelectedDevice.</summary>
    public class SelectBluetoothDeviceDialog : CommonDialog
    {
        public BluetoothDeviceInfo SelectedDevice { get; private set; }

        public override void Reset() { SelectedDevice = null; }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            var devices = PairedDevices.All().ToList();
            using (var form = new Form { Text = "Select Bluetooth Device", ClientSize = new Size(300, 200), FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                var list = new ListBox { Name = "devices", Bounds = new Rectangle(10, 10, 280, 140) };
                list.Items.AddRange(devices.Select(d => (object)(d.Key + "  (" + d.Value + ")")).ToArray());
                var ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(130, 162, 75, 25) };
                var cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(215, 162, 75, 25) };
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK || list.SelectedIndex < 0)
                    return false;
                SelectedDevice = new BluetoothDeviceInfo(devices[list.SelectedIndex].Key);
                return true;
            }
        }
    }
}
