namespace Fensanix
{
	/// <summary>
	/// The <c>RfidReader</c> interface defines some of the most
	/// important methods that any RFID reader should implement.
	/// You will typically register your event listener with this
	/// reader and invoke the methods on it.
	/// 
	/// To create an instance of this reader, see <see cref="ReaderFactory"/>.
	/// </summary>
	public interface RfidReader
	{
		/// <summary>
		/// Starts the scan operation.
		/// </summary>
		/// <returns>true on successfull invocation.</returns>
		bool startScan();

		/// <summary>
		/// Stops the scan operation that is in progress.
		/// </summary>
		/// <returns>true on successfull invocation.</returns>
		bool stopScan();

		/// <summary>
		/// Sets the antenna power of the RFID reader.
		/// </summary>
		/// <param name="power">Power value between 0 and 33.</param>
		void setPower(int power);

		/// <summary>
		/// Sets the scan speed of the RFID reader.
		/// 
		/// Do keep in mind that this is NOT the QUERY speed.
		/// If you pass 100%, it indicates a continuous scanning
		/// cycle. However, note that the system does not interrupt
		/// between the search cycle, indicating ZERO latency
		/// during searches. While it might be good for Application
		/// in terms of quick responses, it will be bad for the 
		/// RFID tag.
		/// 
		/// 30% is a decent rate for most English readers, when
		/// a typical tag is going to be around.
		/// </summary>
		/// <param name="percentageDutyCycle"></param>
		void setScanSpeed(int percentageDutyCycle);

		/// <summary>
		/// Sets the session management number for this query.
		/// This is known as UPSI in Impinj terminology, while
		/// this variable is defined as a Flag in Alien readers.
		/// (You have to call setSession() before calling connect())
		/// 
		/// This number directly controls the number of times a 
		/// tag will respond back to a reader. If a value of 3 is
		/// passed (for ex.), the single tag will respond back only 3
		/// number of times. Afterwards, while the same reader is
		/// polling, it will NOT respond. Useful for disabling
		/// Expert Rate Travels for tags.
		/// 
		/// Do keep in mind that this is a constant value, and 
		/// resetting it will require a disconnection and reconnection 
		/// of this reader.
		/// </summary>
		/// <param name="session">Any value between 0 and 8(inclusive).</param>
		void setSession(int session);


		/// <summary>
		/// Sets the memory bank from/to which the system will
		/// attempt to read/write the header values.
		/// 
		/// If should be noted that a valid tag inventory requires 
		/// the reader to Query/Select the targetMemory for establishing
		/// a dialog between the two parties (Reader & Tag).
		/// 
		/// By default, all calls to the Region yet being used will
		/// be executed at the READ section level of the tag's 
		/// storage sub-system. Since the tag data size and care
		/// which needs to be taken care while putting or retrieving
		/// the tag meta data, it is highly recommended NOT to mess
		/// with the READ section but always take some other MemoryBank.
		/// </summary>
		/// <param name="targetMemory">The memory bank which the system
		/// should attempt to select/query on the tags.</param>
		void setTargetMemoryBank(MemoryBank targetMemory);

		/// <summary>
		/// Returns if the scan operation is in progress.
		/// </summary>
		/// <returns>true if in progress, false if otherwise.</returns>
		bool isScanning();

		/// <summary>
		/// Returns if the reader has an active connection with
		/// the host system.
		/// </summary>
		/// <returns>true if connected, false if otherwise.</returns>
		bool isConnected();

		/// <summary>
		/// Will establish a complete connection with the reader,
		/// including initializing, setting power levels, etc.
		/// </summary>
		/// <returns>TRUE: On successfull connection.</returns>
		bool connect();

		/// <summary>
		/// Will close a complete connection with the reader.
		/// </summary>
		/// <returns>TRUE: On successfull disconnection.</returns>
		bool disconnect();

		/// <summary>
		/// Establishes a connection from the COM port
		/// </summary>
		/// <returns></returns>
		bool link();

		/// <summary>
		/// Closes a connection from the COM port
		/// </summary>
		/// <returns></returns>
		bool dislink();

		/// <summary>
		/// Registers the event listener for this reader.
		/// You can register as many listeners as you wish.
		/// (To resolve the potential conflicts, refer to 
		/// the broadcasting event mechanism of the concrete
		/// implementation of this interface).
		/// </summary>
		/// <param name="listener">The implementation of <see cref="RfidEventListener"/>.</param>
		void registerListener(RfidEventListener listener);



		/// <summary>
		/// Removes a previously registered event listener 
		/// (using Register()) from this object.
		/// </summary>
		/// <param name="listener">The implementation of <see cref="RfidEventListener"/></param>
		void removeListener(RfidEventListener listener);

		/// <summary>
		/// Gets the current battery life percentage.
		/// </summary>
		/// <returns>Value between 0 and 100 (inclusive), or -1 if no battery is attached,
		/// or -2 if some error occurs and interrupts its normal operation.</returns>
		int getBatteryLife();
	};
}
