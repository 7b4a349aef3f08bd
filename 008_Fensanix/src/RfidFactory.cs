using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Fensanix
{
    /// <summary>
    /// Design patter followed is the Abstract Factory Pattern
    /// </summary>
    [Guid("F7D68BF8-8D9D-4725-A757-8DCFFF961391")]
    public class RfidFactory
    {
        static RfidFactory _instance = null;
        
        Dictionary<string,RfidReader> rfidReaders = new Dictionary<string,RfidReader>();
        Dictionary<string,RfidWriter> rfidWriters = new Dictionary<string,RfidWriter>();
        Dictionary<string, RfidPrinter> rfidPrinter = new Dictionary<string, RfidPrinter>();
        
        string readerStr;
        string writerStr;
        string pReaderStr;
        string printerStr;

        /// <summary>
        /// Giving a private default constructor to have full control over the object creation
        /// </summary>
        private RfidFactory() { }

        private bool checkLicense(string hostname) {
            string LicData = EncryptionUtils.readFile("lic.txt");
            string Lics = EncryptionUtils.decrypt(LicData, "YOUR_LICENSE_KEY");
            Console.WriteLine("Got lic: "+Lics);
            string key = hostname;
            // The match is a case-insensitive substring test of the hostname against the decrypted
            // licence text.
            if (!Lics.ToLower().Contains(key.ToLower()))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Method to get an instance of the current class
        /// </summary>
        /// <returns></returns>
        public static RfidFactory getInstance(){
            // Later calls reuse the first instance, so all three caches are shared across the
            // process.
            if(_instance==null){
                _instance = new RfidFactory();
            }
            return _instance;
        }

        /// <summary>
        /// Method to get the Rfid Reader object based on the make
        /// and the host
        /// </summary>
        /// <param name="make"></param>
        /// <param name="hostname"></param>
        /// <returns></returns>
        public RfidReader getRfidReader(ReaderMake make, string hostname) {
            // The licence check runs before the cache lookup, so every Bluetooth reader request
            // rereads and decrypts lic.txt.
            if (make == ReaderMake.Dotr_bluetooth)
            {
                if (!checkLicense(hostname))
                {
                    throw new LicenseExpiryException("You don't have a valid licence for: '" + hostname + "'. Please contact your vendor for purchase of valid licence");
                }
            }
            // The key joins the make name and the host, e.g. Dotr_bluetooth with "AA" gives
            // "Dotr_bluetoothAA". Writers use the same key form, so one Bluetooth device can serve
            // as both.
            string key = make.ToString() + hostname;
            if (rfidReaders.ContainsKey(key))
            {
                return rfidReaders[key];
            }

            if(rfidWriters.ContainsKey(key) && make == ReaderMake.Dotr_bluetooth )
            {
                // The cast only works if the cached writer also implements RfidReader. Otherwise
                // it throws InvalidCastException.
                return (RfidReader)rfidWriters[key];
            }
                RfidReader mRdr = RfidReaders.resolve(make, hostname);
                rfidReaders.Add(key, mRdr);
                return mRdr;
        }

        public RfidPrinter getRfidPrinter(string make, string printername)
        {
            // Printers are cached by name alone and are always resolved as "sato", so make does
            // not change the result.
            if (!rfidPrinter.ContainsKey(printername))
            {
                RfidPrinter mPrinter = RfidPrinters.resolve("sato", printername);
                rfidPrinter.Add(printername, mPrinter);
                return mPrinter;

            }
            return rfidPrinter[printername];
        }

        /// <summary>
        /// Method to get the Rfid Writer object based on the
        /// make and the host
        /// </summary>
        /// <param name="make"></param>
        /// <param name="hostname"></param>
        /// <returns></returns>
        public RfidWriter getRfidWriter(WriterMake make, String hostname)
        {
            String key = make.ToString() + hostname;
            if (rfidWriters.ContainsKey(key))
            {
                return rfidWriters[key];
            }
            if (rfidReaders.ContainsKey(key) && make == WriterMake.Dotr_bluetooth)
            {
                return (RfidWriter)rfidReaders[key];
            }
            RfidWriter mW = RfidWriters.resolve(make, hostname);
            rfidWriters.Add(key, mW);
            return mW;
        }
    }
}
