using System.Runtime.InteropServices;

namespace Acme.DisplaySettings
{
    /// <summary>
    /// Screen mode of the primary display, as GlobalData.SetResolution reads and changes it.
    /// </summary>
    public class DisplaySettings
    {
        public int Width { get; set; }
        public int Height { get; set; }
        internal DisplayManager.DEVMODE Mode;
    }

    /// <summary>
    /// Reads and sets the primary display's resolution through user32 (EnumDisplaySettings and
    /// ChangeDisplaySettings).
    /// </summary>
    public static class DisplayManager
    {
        const int ENUM_CURRENT_SETTINGS = -1;
        const int DM_PELSWIDTH = 0x80000, DM_PELSHEIGHT = 0x100000;

        public static DisplaySettings GetCurrentSettings()
        {
            DEVMODE mode = new DEVMODE();
            // The API checks dmSize against its DEVMODE version; this ANSI layout is 156 bytes.
            mode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            // A null device name means the current display device; -1 asks for the current mode,
            // not a listed one.
            EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref mode);
            // Mode is kept so SetDisplaySettings sends the other fields back unchanged.
            return new DisplaySettings { Width = mode.dmPelsWidth, Height = mode.dmPelsHeight, Mode = mode };
        }

        public static void SetDisplaySettings(DisplaySettings settings)
        {
            DEVMODE mode = settings.Mode;
            mode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            mode.dmPelsWidth = settings.Width;
            mode.dmPelsHeight = settings.Height;
            // Only flagged fields are applied, so colour depth and frequency stay as they are.
            mode.dmFields = DM_PELSWIDTH | DM_PELSHEIGHT;
            // Flags 0 changes the mode dynamically; nothing is saved to the registry.
            ChangeDisplaySettings(ref mode, 0);
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);

        /// <summary>
        /// The names are 32 one-byte chars each: 32+8+20+10+32+2+20+32 = 156 bytes, in DEVMODEA's
        /// order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmDeviceName;
            public short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
            /// <summary>
            /// Position, orientation and fixed output are the display variant of DEVMODE's union.
            /// </summary>
            public int dmFields, dmPositionX, dmPositionY, dmDisplayOrientation, dmDisplayFixedOutput;
            public short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
            public int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2, dmPanningWidth, dmPanningHeight;
        }
    }
}
