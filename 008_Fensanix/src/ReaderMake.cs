namespace Fensanix
{
	/// <summary>
	/// This enumerator define the brands of readers supported by 
	/// the system.
	/// </summary>
	public enum ReaderMake : int
	{
		/// <summary>
		/// Refers to Impinj R1000 reader connected via ethernet
		/// </summary>
		Impinj,

		/// <summary>
		/// Refers to SNBC DOT-R900 bluetooth reader
		/// </summary>
		Dotr_bluetooth,

		/// <summary>
		/// Refers to SNBC DOT-R900 reader connected via USB
		/// </summary>
		Dotr_usb
	};
}
