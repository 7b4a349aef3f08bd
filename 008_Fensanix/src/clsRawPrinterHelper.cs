using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Fensanix
{
	/// <summary>
	/// clsRawPrinterHelper is used to send file to the printer.
	/// </summary>
	public class clsRawPrinterHelper
	{
		// Structure and API declarions:
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
			public class DOCINFOA
		{
			/// <summary>
			/// Field order and ANSI string marshalling match the Win32 DOC_INFO_1A structure used
			/// with level 1 in StartDocPrinter.
			/// </summary>
			[MarshalAs(UnmanagedType.LPStr)] public string pDocName;
			[MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
			[MarshalAs(UnmanagedType.LPStr)] public string pDataType;
		}
		#region Wrapper functions for the API
		[DllImport("winspool.Drv", EntryPoint="OpenPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);
		[DllImport("winspool.Drv", EntryPoint="ClosePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool ClosePrinter(IntPtr hPrinter);
		[DllImport("winspool.Drv", EntryPoint="StartDocPrinterA", SetLastError=true, CharSet=CharSet.Ansi, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);
		[DllImport("winspool.Drv", EntryPoint="EndDocPrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool EndDocPrinter(IntPtr hPrinter);
		[DllImport("winspool.Drv", EntryPoint="StartPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool StartPagePrinter(IntPtr hPrinter);
		[DllImport("winspool.Drv", EntryPoint="EndPagePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool EndPagePrinter(IntPtr hPrinter);
		[DllImport("winspool.Drv", EntryPoint="WritePrinter", SetLastError=true, ExactSpelling=true, CallingConvention=CallingConvention.StdCall)]
		public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);
		#endregion
		// SendBytesToPrinter()
		// When the function is given a printer name and an unmanaged array
		// of bytes, the function sends those bytes to the print queue.
		// Returns true on success, false on failure.
		public static bool SendBytesToPrinter( string szPrinterName, IntPtr pBytes, Int32 dwCount, string barcode)
		{
			Int32 dwError = 0, dwWritten = 0;
			IntPtr hPrinter = new IntPtr(0);
			DOCINFOA di = new DOCINFOA();
			bool bSuccess = false; // Assume failure unless you specifically succeed.
		    //Text to append to name of job
            
			di.pDocName = barcode;
			// The "RAW" data type makes the spooler pass the bytes unchanged, so they must already
			// be in the printer's own command language.
			di.pDataType = "RAW";
			
			// Open the printer.
			if (OpenPrinter( szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
			{
				// Start a document.
				if (StartDocPrinter(hPrinter, 1, di))
				{
					// Start a page.
					if (StartPagePrinter(hPrinter))
					{
						// Write your bytes.
						bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
						// Each End or Close call runs only when its matching Start or Open
						// succeeded, so every opened handle and document is closed.
						EndPagePrinter(hPrinter);
					}
					EndDocPrinter(hPrinter);
				}
				ClosePrinter(hPrinter);
			}
			
			// If you did not succeed, GetLastError may give you a clue as to why.
			if (bSuccess == false)
			{
				dwError = Marshal.GetLastWin32Error();				
			}
			
			return bSuccess;
		}
		// SendStringToPrinter()
		// When the function is given a printer name and a string, it sends the
		// string to the printer as ANSI bytes (GarvaBex's ZPL labels).
		// Returns true on success, false on failure.
		public static bool SendStringToPrinter( string szPrinterName, string szString)
		{
			Int32 dwCount = szString.Length;
			// Copy the string into unmanaged memory as ANSI text.
			IntPtr pBytes = Marshal.StringToCoTaskMemAnsi(szString);
			bool bSuccess = SendBytesToPrinter( szPrinterName, pBytes, dwCount, "");
			Marshal.FreeCoTaskMem(pBytes);
			return bSuccess;
		}
		// When the function is given a file name, it opens the file and sends
		// the contents of the file to the printer.
		// Returns true on success, false on failure.
		public static bool SendFileToPrinter( string szPrinterName, string szFileName)
		{
			// Open the file.
			FileStream fs = new FileStream(szFileName, FileMode.Open);
			// Create a BinaryReader on the file.
			BinaryReader br = new BinaryReader(fs);
			// FileMode.Open throws if the file is missing, and Convert.ToInt32 throws for files
			// over Int32.MaxValue bytes; both propagate to the caller.
			Byte [] bytes = new Byte[fs.Length];
			bool bSuccess = false;
			// Unmanaged pointer.
			IntPtr pUnmanagedBytes = new IntPtr(0);
			int nLength = Convert.ToInt32(fs.Length);
			// Read the contents of the file into the array.
			bytes = br.ReadBytes( nLength );
			// Allocate some unmanaged memory for those bytes.
			pUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
			// Copy the managed byte array into the unmanaged array.
			Marshal.Copy(bytes, 0, pUnmanagedBytes, nLength);
			// Send the unmanaged bytes to the printer.
			bSuccess = SendBytesToPrinter( szPrinterName, pUnmanagedBytes, nLength, "");
			// Free the unmanaged memory that you allocated earlier.
			Marshal.FreeCoTaskMem(pUnmanagedBytes);
            // The unmanaged copy has been freed before this, after the printer call returned.
            fs.Dispose();
			return bSuccess;
		}

	}
}
