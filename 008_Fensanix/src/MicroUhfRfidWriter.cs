/*
 * Drives a serial-port UHF tag writer with text commands, each sent one character at a time and
 * usually ended by a carriage return. The constructor parses a "port,baud" host string, opens the
 * port, sets the session, reads the firmware version to choose the write-command prefix, then
 * closes the port. writeDataToTag opens a fresh port through connectToMUHFReader and sends the
 * prefix plus the padded tag ID. verifyWrittenData then reopens the port, asks for a reading and
 * checks that the ID appears in the reply. It passes the result to every registered listener and
 * closes the port.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Microsoft.VisualBasic;

namespace Fensanix
{
    class MicroUhfRfidWriter : RfidWriter
    {
        private List<RfidEventListener> listeners = new List<RfidEventListener>();
        private string host;
        private SerialPort serialPort = null;
        /// <summary>
        /// Read from the device once, in the constructor, and used only there to pick writeCommand.
        /// </summary>
        private double version;
        /// <summary>
        /// Prefix put before every tag ID that writeDataToTag sends.
        /// </summary>
        private string writeCommand;
        private int baudRate;
        private int count;

        /// <summary>
        /// For example "COM3, 9600" gives host "COM3" and baudRate 9600, since only the second
        /// field is trimmed and any fields after it are ignored.
        /// </summary>
        internal MicroUhfRfidWriter(string host) {
            string str = host;
            string[] strSplit = str.Split(',');
            if (strSplit.Length < 2)
            {
                throw new Exception("Please pass writer host in the format: 'ComPort,BaudRate'");
            }
            this.host = strSplit[0];
            try {
                baudRate = Convert.ToInt32(strSplit[1].Trim());
            } catch (Exception)
            {
                throw new Exception("Please pass valid baud rate value. The value: " + strSplit[1] + " is invalid");
            }
            connectToMUHFReader();
            setReaderSession(2);
            // The session command has to be sent first, because the version request reuses the
            // port that connectToMUHFReader left open.
            version = getReaderVersion();
            // A reported version of 2.17 or higher selects the carriage-return prefix, while 2.16,
            // or the 2.0 fallback, selects "W.,".
            if (version >= 2.17)
            {
                writeCommand = "T." + Strings.Chr(13) + "W";
            }
            else
            {
                writeCommand = "W.,";
            }
            // The port is closed after setup, and each later write builds and opens a new
            // SerialPort.
            serialPort.Close();
        }

        private void setReaderSession(int p)
        {
              requestTextTransmission("Q"+p+Strings.Chr(13), serialPort);
        }

        private double getReaderVersion()
        {
            String readData;
            // Pending input is read and dropped so that the next read holds only the reply to the
            // version request.
            serialPort.ReadExisting();
            requestTextTransmission("s" + Strings.Chr(13), serialPort);
            // This wait adds to the 500 ms pause inside requestTextTransmission before the reply
            // is read.
            Thread.Sleep(100);
            
            readData = serialPort.ReadExisting();
            
            Console.WriteLine(readData);
            
            string[] result = readData.Split('\n');
            
            double version;
            String v;
            try
            {
                // The version is taken from the second reply line minus its first character: "
                // X2.17 " trims to "X2.17", which becomes "2.17" and then 2.17.
                v = result[1].Trim().Substring(1);
                version = Convert.ToDouble(v, CultureInfo.InvariantCulture);
            } catch(Exception)
            {
                // A missing second line or an unparsable value falls back to 2.0.
                version = 2.0;
            }
            return version;
        }
  
        public void registerListener(RfidEventListener listener)
        {
            listeners.Add(listener);
        }

        public void removeListener(RfidEventListener listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Any failure, including a null tagID or a failed connect, is rethrown as
        /// ReaderConnectionException, which keeps only the message.
        /// </summary>
        public bool writeDataToTag(string tagID)
        {
            try
            {
                count = 0;
                connectToMUHFReader();
                // Short IDs are padded with zeros to 24 characters, so "ABC" becomes "ABC"
                // followed by 21 zeros, and longer IDs are left unchanged.
                tagID = tagID.PadRight(24, '0');
                string strSend;
                strSend = writeCommand + tagID + Strings.Chr(13);
                requestTextTransmission(strSend, serialPort);

                Console.WriteLine("Write response: ");
                // Reading here consumes the write reply so that verification sees only the later
                // read response.
                Console.WriteLine(serialPort.ReadExisting());
                Console.WriteLine("==========================");
                // The reply is searched with a case-sensitive Contains, so the lowercased ID
                // matches only lowercase text in the reply.
                return verifyWrittenData(tagID.ToLower());
            }
            catch (Exception ex)
            {
                // The port opened by connectToMUHFReader is closed before the exception leaves.
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Close();
                }
                throw new ReaderConnectionException( ex.Message);
            }
        }

        private void requestTextTransmission(string packet,SerialPort sp)
        {
            // Strings.Mid is 1-based, so index runs from 1 to Length.
            for (int index = 1; index <= packet.Length; index++)
            {
                string character = Strings.Mid(packet, index, 1);
                sp.Write(character);
            }
            // The pause gives the device time to answer before callers call ReadExisting.
            Thread.Sleep(500);
        }

        private void connectToMUHFReader()
        {
            try {
                // connect to port
                serialPort = new SerialPort(host, baudRate, Parity.None, 8, StopBits.One);
                serialPort.Handshake = System.IO.Ports.Handshake.None;

                if (!serialPort.IsOpen) {
                    serialPort.Open();
                }

                string packetName, receiveData;
                // Replies to this start-up sequence are read and discarded so they don't mix with
                // later responses.
                packetName = Strings.Chr(13) + "p" + Strings.Chr(13) + "D" + Strings.Chr(13);
                requestTextTransmission(packetName, serialPort);
                receiveData = serialPort.ReadExisting();

                packetName = "K" + Strings.Chr(13);
                requestTextTransmission(packetName, serialPort);
                receiveData = serialPort.ReadExisting();

            } catch (Exception ex)
            {
                throw new Exception("Please connect Micro UHF Device. " + ex.Message);
            }
            
        }

        private bool verifyWrittenData(string hexData)
        {
            // The port is still open from writeDataToTag, so it is closed and reopened before the
            // read command.
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }
            serialPort.Open();
            
            string packetName, receiveData;
            packetName = "k" + Strings.Chr(13);
            requestTextTransmission(packetName, serialPort);
            receiveData = serialPort.ReadExisting();
            
            Console.WriteLine(receiveData); // verify the received data

            bool writeStatus = false;

            // A match anywhere in the reply counts as success.
            if (receiveData.Contains(hexData))
            {
                writeStatus = true;
                // With no listeners registered, the result reaches the caller only through the
                // return value.
                foreach (RfidEventListener mev in listeners)
                {
                    Console.WriteLine("Write status: " + writeStatus);
                    mev.handleWriteStatus(writeStatus); // successfully written the tag or not
                }
                // Both branches send the same closing command, and only the success branch also
                // discards buffered input.
                requestTextTransmission("K" + Strings.Chr(13), serialPort);
                serialPort.DiscardInBuffer();
                serialPort.Close();
            }
            else
            {
                writeStatus = false;
                foreach (RfidEventListener mev in listeners)
                {
                    Console.WriteLine("Write status: " + writeStatus);
                    mev.handleWriteStatus(writeStatus);
                }
                requestTextTransmission("K" + Strings.Chr(13), serialPort);
                serialPort.Close();
            }
            return writeStatus;
        }

        /// <summary>
        /// This writer supports none of the power or memory-bank settings, so each of these setters
        /// throws.
        /// </summary>
        public void setPower(int power)
        {
            throw new NotSupportedException();
        }

        public void setTargetMemoryBank(int targetMemory)
        {
            throw new NotSupportedException();
        }

        public void setTargetMemoryBank(MemoryBank targetMemory)
        {
            throw new NotSupportedException();
        }
    }
}
