namespace Fensanix
{
	/// <summary>
	/// The <c>RfidPrinter</c> interface defines some of methods
	/// for RFID printer application.
	/// </summary>
	public interface RfidPrinter
	{

		/// <summary>
		/// Sends a zpl command to print a label
		/// </summary>
		/// <returns>Returns true on successfull invocation.</returns>
		bool printLable(string zplString, string RFID, string Barcode, string[] param);

	}
}
