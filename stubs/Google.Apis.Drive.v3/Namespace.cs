// Stand-in for the Drive API client assembly, whose namespace Google.Apis.Drive.v3 DorteNex's
// AlbeVikCallApi names in a using line only (no member of it is called; no registry here serves
// the package): the namespace alone.
namespace Google.Apis.Drive.v3
{
    /// <summary>Holds the namespace; no job reads or writes files through it.</summary>
    public static class NamespaceHolder
    {
    }
}
