// Stand-in for the DllExport attribute (namespace RGiesecke.DllExport) that marks DorteNex's static
// functions for a native (Clarion) host. Only the attribute: nothing rewrites the assembly here, so
// examples/HostCall calls the marked statics by reflection in the host's place.
using System;
using System.Runtime.InteropServices;

namespace RGiesecke.DllExport
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class DllExportAttribute : Attribute
    {
        public DllExportAttribute(string exportName)
        {
            ExportName = exportName;
        }

        public string ExportName { get; set; }

        public CallingConvention CallingConvention { get; set; }
    }
}
