using System;

namespace Fensanix
{
    public class RfidPrinters
    {
        /// <summary>
        /// Resolves the printer type into a printer for the given printer name.
        /// </summary>
        internal static RfidPrinter resolve(String printerType, String printerName)
        {
            // Matches only the exact lowercase "sato"; any other type returns null, which callers
            // must check.
            if ("sato".Equals(printerType))
            {

                return new SatoPrinter(printerName);
            }
            return null;
        }
    }
}
