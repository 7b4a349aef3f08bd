using System;

namespace Fensanix
{
    /// <summary>
    /// Implementation of the RFID event listener interface.
    /// </summary>
    public class RfidEventListenerImpl : AbstractRfidEventListener
    {
        /// <summary>
        /// Implements hanlding of tag data.
        /// </summary>
        /// <param name="tagData">The read tag data.</param>
        public override void handleData(String tagData, int antennaID, int scanDistance, String hostName)
        {
            // Prints each tag read to the console.
            Console.WriteLine("Read Tag:"+tagData);
        }

        /// <summary>
        /// Implements handling of error called by the reader.
        /// </summary>
        /// <param name="error">Error value from the reader.</param>
        public override void handleError(string error)
        {
        }

        /// <summary>
        /// Handles write status notification.
        /// </summary>
        /// <param name="writeStatus">true if write is successful else false</param>
        public override void handleWriteStatus(Boolean writeStatus)
        {
            // Prints the write result to the console.
            Console.WriteLine("Write status:" + writeStatus);
        }
    }
}
