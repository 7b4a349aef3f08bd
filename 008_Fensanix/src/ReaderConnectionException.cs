using System;

namespace Fensanix
{
#if FENSANIX_FIRST_INTERFACES // repeat: ReaderConnectionException stands in APIException.cs
    public class ReaderConnectionException : System.Exception
    {
        public ReaderConnectionException() { }
        public ReaderConnectionException(string message) : base(message) { }
    }
#endif

    public class PrinterConnectionException : System.Exception
    {
        public PrinterConnectionException() { }
        public PrinterConnectionException(string message) : base(message) { }
    }
    /// <summary>
    /// This class is internal, so code outside this assembly can only catch it as System.Exception.
    /// </summary>
    class LicenseExpiryException:System.Exception{
        
        public LicenseExpiryException() { }
        public LicenseExpiryException(string message) : base(message) { }

    }
}
