using System;

namespace Fensanix
{
	/// <summary>
	/// The <c>RfidEventListener</c> interface defines the
	/// method definitions for the events that are triggered
	/// by the reader when it gets commands or events from
	/// the underlying hardware.
	/// </summary>
	public interface RfidEventListener
	{
		/// <summary>
		/// Invoked when a valid tag id is received by the 
		/// underlying hardware.
		/// </summary>
		/// <param name="tagData">The tag id string.</param>
		/// <param name="antennaID">The antenna id (useful when multiple
		/// antennae are attached.</param>
		/// <param name="scanDistance">Distance between tag and reader.</param>
		/// <param name="hostName">The name of the host equipment from
		/// which the data is being received, for future reference.</param>
		void handleData(string tagData, int antennaID, int scanDistance, string hostName);

		/// <summary>
		/// Invoked when some error occurs inside the reader operation
		/// </summary>
		/// <param name="error">The error code string.</param>
		void handleError(String error);
		
		/// <summary>
		/// Invoked when the write operation success/ fail
		/// </summary>
		/// <param name="writeStatus">true: Success.</param>
		void handleWriteStatus(bool writeStatus);

		/// <summary>
		/// Sets the listener to be active or disabled. If inactive, 
		/// the system ignores it while broadcasting events from the
		/// underlying hardware. 
		/// </summary>
		/// <param name="isEnabled">true: to mark it active.</param>
		void setEnabled(bool isEnabled);

		/// <summary>
		/// Returns if the listener is active.
		/// </summary>
		/// <returns>true if active, false if otherwise.</returns>
		bool isEnabled();
	}
}
