namespace Fensanix
{
	/// <summary>
	/// This enumerator define the brands of readers supported by 
	/// the system.
	/// </summary>
	public enum WriterMake : int
	{
		/// <summary>
		/// Refers to Impinj R1000 reader connected via ethernet
		/// </summary>
		Impinj,

		/// <summary>
		/// Refers to MicroUHF writer connected via ethernet.
		/// </summary>
		Microuhf,

		/// <summary>
		/// Refers to SNBC DOT-R900 writer connected via USB
		/// </summary>
		Dotr_usb,

		/// <summary>
		/// Refers to SNBC DOT-R900 writer connected via Bluetooth
		/// </summary>
		Dotr_bluetooth
	};
}
