// Stand-in for 32feet.NET's InTheHand.Net.Sockets.BluetoothClient. There is no Bluetooth radio here:
// the serial link to a device is a TCP connection to the stand-in device that the setting
// BLUETOOTH_DEVICES names for the address, e.g. BLUETOOTH_DEVICES="00:11:22:AA:BB:CC=127.0.0.1:7001;...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace InTheHand.Net.Sockets
{
    public class BluetoothClient : IDisposable
    {
        TcpClient link;

        public bool Connected { get { return link != null && link.Connected; } }

        /// <summary>Opens the serial link to a paired device; throws SocketException when it is not in range.</summary>
        public void Connect(BluetoothEndPoint remoteEP)
        {
            string target = PairedDevices.Find(remoteEP.Address);
            if (target == null)
                throw new SocketException((int)SocketError.HostNotFound);
            int colon = target.LastIndexOf(':');
            var client = new TcpClient();
            client.Connect(target.Substring(0, colon), int.Parse(target.Substring(colon + 1)));
            link = client;
        }

        public NetworkStream GetStream()
        {
            if (link == null)
                throw new InvalidOperationException("Not connected");
            return link.GetStream();
        }

        public void Close() { Dispose(); }

        public void Dispose()
        {
            if (link != null)
                link.Close();
            link = null;
        }
    }

    /// <summary>Reads the BLUETOOTH_DEVICES setting: "address=host:port" entries separated by ';'.</summary>
    static class PairedDevices
    {
        internal static string Find(BluetoothAddress address)
        {
            foreach (var device in All())
                if (device.Key.Equals(address))
                    return device.Value;
            return null;
        }

        /// <summary>Each device's address and the endpoint of its stand-in, in the order the setting names them.</summary>
        internal static IEnumerable<KeyValuePair<BluetoothAddress, string>> All()
        {
            string setting = Environment.GetEnvironmentVariable("BLUETOOTH_DEVICES") ?? "";
            foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0)
                    yield return new KeyValuePair<BluetoothAddress, string>(BluetoothAddress.Parse(entry.Substring(0, eq).Trim()), entry.Substring(eq + 1).Trim());
            }
        }
    }
}
