/*
 * Builds a label from a template and sends it raw to a named printer. The text "|RFID|" and
 * "|barcode|" are replaced first. Then each "|Pn|" placeholder is replaced by param[n-1]. The
 * result is encoded as ASCII, copied to unmanaged memory and handed, with the printer name and
 * barcode, to clsRawPrinterHelper.SendBytesToPrinter, whose result is returned.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Fensanix
{
    class SatoPrinter:RfidPrinter
    {
        private string printerName = "";
        internal SatoPrinter() { }

        /// <summary>
        /// The name given here is the target printer, and the parameterless constructor leaves it
        /// empty.
        /// </summary>
        internal SatoPrinter(string printer)
        {
            printerName = printer;
        }

        public bool printLable(string zplString,string RFID,string Barcode, string[] param) {
            bool success = false;
            try
            {
                string printContent = string.Empty;
                printContent = zplString;
                //Replacing Label
                printContent = printContent.Replace("|RFID|", RFID);
                printContent = printContent.Replace("|barcode|", Barcode);
                // code to find which parameters to insert
                int nextIndex, numParams;
                int index = 0;
                numParams = 0;
                nextIndex = 0;
                string foundStr;
                string paramPlaceholder = "|P";
                // Replace substitutes every occurrence, so a placeholder used more than once is
                // filled in a single pass.
                while ((nextIndex = printContent.IndexOf(paramPlaceholder, nextIndex)) != -1)
                {
                    foundStr = "";

                    // Characters from the 'P' up to the closing '|' are collected, so "|P3|"
                    // yields "P3".
                    for (index = nextIndex + 1; index < 20000; index++)
                    {

                        if (printContent[index] == '|')
                        {
                            break;
                        }

                        foundStr = foundStr + printContent[index];


                    }
                    int paramIndex = 0;
                    // The number after "P" is the parameter's 1-based position, so "P3" gives 3
                    // and selects param[2], while a bare "|P|" leaves it at 0.
                    if (foundStr.Substring(1) != "")
                    {
                        paramIndex = int.Parse(foundStr.Substring(1));
                    }

                    // For example, three params and a "|P4|" placeholder raise this exception.
                    if (paramIndex > param.Length)
                    {
                        throw new PrinterConnectionException("Parameters not matching");
                    }
                    printContent = printContent.Replace("|" + foundStr + "|", param[paramIndex - 1]);

                    // The search restarts two characters past where this match began.
                    nextIndex += paramPlaceholder.Length;
                    numParams++;
                }

                byte[] bytes = new byte[printContent.Length];
                // ASCII gives one byte per character, so printContent.Length equals the byte count
                // copied and sent.
                bytes = System.Text.Encoding.ASCII.GetBytes(printContent);
                // Allocate some unmanaged memory for those bytes.
                IntPtr pUnmanagedBytes = new IntPtr(0);
                int nLength = Convert.ToInt32(printContent.Length);
                pUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
                // Copy the managed byte array into the unmanaged array.
                Marshal.Copy(bytes, 0, pUnmanagedBytes, nLength);
                // Send the unmanaged bytes to the printer.
                success = clsRawPrinterHelper.SendBytesToPrinter(printerName, pUnmanagedBytes, nLength, Barcode);		
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return success;
        }
    }
}
