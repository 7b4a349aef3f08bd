// Stand-in for 32feet.NET's InTheHand.Net.BluetoothAddress (Bluetooth is a device; see README "Stand-ins").
using System;
using System.Globalization;

namespace InTheHand.Net
{
    /// <summary>A 48-bit Bluetooth device address; ToString gives 12 hex digits with no separators.</summary>
    public sealed class BluetoothAddress
    {
        readonly long value;

        public BluetoothAddress(long address) { value = address & 0xFFFFFFFFFFFFL; }

        /// <summary>Accepts "001122AABBCC", "00:11:22:AA:BB:CC" or "00-11-22-AA-BB-CC".</summary>
        public static BluetoothAddress Parse(string bluetoothString)
        {
            string hex = bluetoothString.Replace(":", "").Replace("-", "");
            if (hex.Length != 12)
                throw new FormatException("'" + bluetoothString + "' is not a Bluetooth address");
            return new BluetoothAddress(long.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        public override string ToString() { return value.ToString("X12"); }
        public override bool Equals(object obj) { var other = obj as BluetoothAddress; return other != null && other.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
    }

    /// <summary>A device address plus the service (profile) to connect to on it.</summary>
    public class BluetoothEndPoint
    {
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address;
            Service = service;
        }

        public BluetoothAddress Address { get; }
        public Guid Service { get; }
    }
}

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        /// <summary>The Serial Port Profile's service class id, from the Bluetooth assigned numbers.</summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }
}
