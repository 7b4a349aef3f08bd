// Stand-in for the fingerprint scanner SDK assembly whose namespace MANTRA.MFS100 DorteNex's
// AlbeVikCallApi names in a using line only (no member of it is called): the namespace alone.
namespace MANTRA.MFS100
{
    /// <summary>Holds the namespace; the device itself is not used by any job.</summary>
    public static class NamespaceHolder
    {
    }
}
