using System;

namespace Fensanix
{
    /// <summary>
    /// Abstarct implementaion of the RFID event listener interface.
    /// </summary>
    public abstract class AbstractRfidEventListener : RfidEventListener
    {
        /// <summary>
        /// Listeners start enabled. The Bluetooth reader's timeout error path is the place that
        /// checks this flag before notifying.
        /// </summary>
        private bool enabled = true;
        /// <summary>
        /// Implements hanlding of tag data.
        /// </summary>
        /// <param name="tagData">The read tag data.</param>
        public abstract void handleData(String tagData, int antennaID, int scanDistance, String hostName);

        /// <summary>
        /// Implements handling of error called by the reader.
        /// </summary>
        /// <param name="error">Error value from the reader.</param>
        public abstract void handleError(String error);

        /// <summary>
        /// Implements handling of write status called by the reader.
        /// </summary>
        /// <param name="writeStatus">Write status value from the reader.</param>
        public abstract void handleWriteStatus(bool writeStatus);

        /// <summary>
        /// Sets the listener as enabled or disable which decided if the application would actually
        /// bubble events to the listener.
        /// </summary>
        public void setEnabled(bool isEnabled)
        {
            this.enabled = isEnabled;
        }

        /// <summary>
        /// Checks if this listener is listening to events.
        /// </summary>
        /// <returns>If the event listener is enable or not.</returns>
        public bool isEnabled()
        {
            return this.enabled;
        }
    }
}
