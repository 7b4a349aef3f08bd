using System;

namespace Fensanix
{
	/// <summary>
	/// The <c>RfidWriter</c> interface defines some of the most
	/// important methods that any RFID reader should implement.
	/// You will typically register your event listener with this
	/// reader and invoke the methods on it.
	/// 
	/// To create an instance of this reader, see <see cref="ReaderFactory"/>.
	/// </summary>
	public interface RfidWriter
	{
		/// <summary>
		/// Sets the antenna power of the RFID reader.
		/// </summary>
		/// <param name="power">Power value between 0 and 33.</param>
		void setPower(int power);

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
		/// Writes RFID Memory data to the memory bank being operated on.
		/// </summary>
		/// <param name="p">Memory</param>
		/// <returns>true, if the writing is success</returns>
		bool writeDataToTag(string p);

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
	};
}
