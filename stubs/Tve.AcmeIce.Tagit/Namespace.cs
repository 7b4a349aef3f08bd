// Stand-in for the TagIt ICE SDK assembly whose namespaces Tve.AcmeIce.Tagit and TagitIce 017 NorriVio's
// FormMenu, AcmeAPILog and ExportJsonString name in using lines only (no member of it is called; the
// TagIt printing runs through GarvaBex.TagitDevices): the namespaces alone.
namespace Tve.AcmeIce.Tagit
{
    /// <summary>Holds the namespace.</summary>
    public static class NamespaceHolder
    {
    }
}

namespace TagitIce
{
    /// <summary>Holds the namespace.</summary>
    public static class NamespaceHolder
    {
    }
}
