namespace SerialPortProjectClassLib {
    #region NameSpaces

    using System;
    using System.IO.Ports;
    using System.Windows.Forms;
    using log4net;

    #endregion

    /// <summary>
    ///     This Class is used for Reading the data from port
    /// </summary>
    internal static class readfromport {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     ReadValueFromPort2 function is used for Reading the Value from port
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="buadRate"> Baud Rate</param>
        /// <param name="paritybit"> Parity Bit</param>
        /// <param name="dataBit"> Data Bit</param>
        /// <param name="stopBit"> Stop Bit</param>
        /// <param name="debugFlag"> Debug Flag, 1 to log each step</param>
        /// <returns> return string data</returns>
        public static string ReadValueFromPort2(string portName, int buadRate, string paritybit, int dataBit, string stopBit, int debugFlag) {
            var port = new SerialPort();
            try {
                var strreadData = string.Empty;
                if (debugFlag == 1) {
                    // Stop bit value is appended without a separator after the data bits.
                    logger.Info("ReadValueFromPort2 Port: " + portName.Trim() + " , Baud: " + buadRate.ToString().Trim() + " , ParityBit: " + paritybit.Trim() + " , DataBit: " + dataBit.ToString().Trim() +
                                stopBit.Trim() + " , DebugFlag: " + debugFlag.ToString().Trim());
                }

                port.PortName = portName;
                port.BaudRate = buadRate;
                port.DataBits = dataBit;
                // Parsing ignores case, so "one" and "One" both work; an unknown name or number
                // outside the enum throws and ends in the error dialog.
                var stopBits = (StopBits)Enum.Parse(typeof(StopBits) ,stopBit ,true);
                port.StopBits = stopBits;
                var parity = (Parity)Enum.Parse(typeof(Parity) ,paritybit ,true);
                port.Parity = parity;
                if (debugFlag == 1) {
                    logger.Info("ReadValueFromPort2 Before Open Port");
                }

                port.Open();
                if (debugFlag == 1) {
                    logger.Info("ReadValueFromPort2 Port Opened");
                }

                // Drop bytes queued before this call so the line returned comes from the device's
                // current output rather than a stale partial line.
                port.DiscardInBuffer();
                // Give the device 200 ms to start sending fresh data after the buffer is cleared.
                System.Threading.Thread.Sleep(200);
                // ReadLine waits for the port's NewLine for up to 10 seconds, as the DorteNex read
                // does; a device that sends no line terminator ends in the error dialog.
                port.ReadTimeout = 10000;
                strreadData = port.ReadLine();
                if (debugFlag == 1) {
                    logger.Info("ReadValueFromPort2 Data Read From Port " + strreadData.Trim());
                }

                port.Close();
                if (debugFlag == 1) {
                    logger.Info("ReadValueFromPort2 Port Closed and Return value : " + strreadData.Trim());
                }

                return strreadData;
            } catch (Exception ex) {
                port.Close();
                MessageBox.Show("Exception : " + ex.Message);
            }

            // Reached only after an exception; callers must treat the literal "Error" as failure,
            // since the dialog has already been shown.
            return "Error";
        }
    }
}
